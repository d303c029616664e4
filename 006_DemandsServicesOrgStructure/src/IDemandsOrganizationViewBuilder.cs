/*
 * Declares an asynchronous chain step that works on a shared view-builder context.
 */
using Solo.Toolbox.Chains;

namespace Demands.Services.OrgStructure;

public interface IDemandsOrganizationViewBuilder : IChainStep
{
	Task Execute(DemandsOrganizationViewBuilderContext context);
}
