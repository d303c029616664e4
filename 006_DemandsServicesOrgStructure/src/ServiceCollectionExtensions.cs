using Demands.Core.Configurations;
using Demands.Services.LanguageUtils;
using Demands.Services.OrgStructure.OrganizationViewBuilders;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using OrgStructure;
using Organization = OrgStructure.Model.Organization;

namespace Demands.Services.OrgStructure;

public static class ServiceCollectionExtensions
{
	/// <summary>
	/// The organization of the org-structure service (read from configuration.FakeOrganizationJSONFilePath
	/// where that is given), the view built from it once by the builder chain, and the org services
	/// answering from the view.
	/// </summary>
	public static void AddOrgStructureServices(this IServiceCollection self, OrgStructureConfiguration configuration)
	{
		if (!string.IsNullOrEmpty(configuration.FakeOrganizationJSONFilePath))
		{
			OrgStructureApi.DataFile = configuration.FakeOrganizationJSONFilePath;
		}

		self.TryAddSingleton(configuration);
		self.TryAddSingleton<OrgRelationTypeProvider>();
		self.TryAddSingleton<IQueryToOrgTokensConverter, QueryToOrgTokensConverter>();

		self.AddSingleton<IDemandsOrganizationViewBuilder, OrgUnitBuilder>();
		self.AddSingleton<IDemandsOrganizationViewBuilder, EmployeeAndAppointmentBuilder>();
		self.AddSingleton<IDemandsOrganizationViewBuilder, SetOrgUnitBossAppointmentBuilder>();
		self.AddSingleton<IDemandsOrganizationViewBuilder, EmployeeDigitalSignatureAndProcurationBuilder>();
		self.AddSingleton<IDemandsOrganizationViewBuilder, SubstitutionBuilder>();
		self.AddSingleton<IDemandsOrganizationViewBuilder, AppointmentBuilder>();
		self.AddSingleton<IDemandsOrganizationViewBuilder, OrgGroupBuilder>();
		self.AddSingleton<IDemandsOrganizationViewBuilder, RelationBuilder>();
		self.AddSingleton<ViewBuilderChainRunner>();

		self.AddSingleton<Organization>(_ => OrgStructureApi.GetOrganization());
		self.AddSingleton(x => x.GetRequiredService<ViewBuilderChainRunner>()
			.Build(x.GetRequiredService<Organization>())
			.GetAwaiter()
			.GetResult());

		self.AddSingleton<IOrgUnitService, OrgUnitService>();
		self.AddSingleton<IOrgRelationService, OrgRelationService>();
		self.AddSingleton<ISubstitutionService, SubstitutionService>();
		self.AddSingleton<IProcurationService, ProcurationService>();
		self.AddSingleton<IOrgStructureSearchService, OrgStructureSearchService>();
		self.AddSingleton<IOrgTextFormatter, OrgTextFormatter>();
		self.AddSingleton<IAppointmentService, AppointmentService>();
		self.AddSingleton<IEmployeeService, EmployeeService>();
		self.AddSingleton<IOrgGroupService, OrgGroupService>();
		self.AddSingleton<IOrgGroupComponentService, OrgGroupComponentService>();
	}
}
