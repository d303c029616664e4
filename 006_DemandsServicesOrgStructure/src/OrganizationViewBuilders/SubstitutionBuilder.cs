/*
 * Copies every substitution of the source organization into the view through AddSubstitution,
 * ordered after the digital signature and procuration step.
 */
using Solo.Toolbox.Chains;

namespace Demands.Services.OrgStructure.OrganizationViewBuilders;

public class SubstitutionBuilder : IDemandsOrganizationViewBuilder
{
	public bool IsDependentOn(IChainStep step)
	{
		return step is EmployeeDigitalSignatureAndProcurationBuilder;
	}

	public Task Execute(DemandsOrganizationViewBuilderContext context)
	{
		foreach (var substitution in context.Organization.Substitutions)
		{
			context.OrgView.AddSubstitution(substitution);
		}

		return Task.CompletedTask;
	}
}
