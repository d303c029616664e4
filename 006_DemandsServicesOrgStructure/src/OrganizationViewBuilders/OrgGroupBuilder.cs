/*
 * Copies each source org group into the view, together with its components and resolved
 * membership. For each group it converts the components, turning each one's query into tokens
 * through the injected converter. It then fetches the group's composition and swaps the person,
 * unit and appointment keys for objects already held in the view. It declares a dependency only on
 * AppointmentBuilder, which the chain uses to order steps. The lookups also expect employees and
 * org units to be present when it runs.
 */
namespace Demands.Services.OrgStructure.OrganizationViewBuilders;

using Demands.Common;
using Demands.Core.Model.Organization.OrgGroups;
using global::OrgStructure.Model;
using Solo.Toolbox.Chains;

public class OrgGroupBuilder : IDemandsOrganizationViewBuilder
{
    private IQueryToOrgTokensConverter queryToTokensConverter;

    public OrgGroupBuilder(IQueryToOrgTokensConverter queryToTokensConverter)
    {
        this.queryToTokensConverter = queryToTokensConverter;
    }

    public bool IsDependentOn(IChainStep step) => step is AppointmentBuilder;

    public async Task Execute(DemandsOrganizationViewBuilderContext context)
    {
        var orgView = context.OrgView;
        var organization = context.Organization;

        // Both the converted group and its composition are stored under the same group Id; TryAdd
        // keeps the first entry if an Id repeats.
        foreach (var orgStructureOrgGroup in organization.OrgGroups)
        {
            var orgGroup = await Convert(orgStructureOrgGroup, organization);
            orgView.OrgGroups.TryAdd(orgGroup.Id, orgGroup);

            var orgStructureComposition = await organization.OrgGroups.GetComposition(orgStructureOrgGroup.Components);

            var composition = new OrgGroupComposition
            {
                Employees = orgStructureComposition.People.Select(x =>
                {
                    var y = orgView.Employees[x.Key];
                    return y;
                }).ToHashSet(),

                OrgUnits = orgStructureComposition.OrgUnits.Select(x =>
                {
                    var y = orgView.OrgUnits[x.Key];
                    return y;
                }).ToHashSet(),

                Appointments = orgStructureComposition.Appointments.Select(x =>
                {
                    var y = orgView.Appointments[x.Key];
                    return y;
                }).ToHashSet(),

                HoldersIds = orgStructureComposition.People.Keys
                    .Union(orgStructureComposition.OrgUnits.Keys)
                    .Union(orgStructureComposition.Appointments.Keys).ToHashSet(),
            };
            orgView.CompositionByOrgGroupId.TryAdd(orgGroup.Id, composition);
        }
    }

    private async Task<OrgGroup> Convert(global::OrgStructure.Model.OrgGroups.OrgGroup self, global::OrgStructure.Model.Organization organization)
    {
        OrgGroup x = new()
        {
            Id = self.Id,
            Name = self.Name,
            Description = self.Description,
            Components = (await self.Components.Select(async c => await Convert(c, organization)).WhenAll()).ToList(),
            IsDeleted = self.IsDeleted,
            Type = Convert(self.Type),
            AvailableComponentTypes = self.AvailableComponentTypes.Select(Convert).ToArray(),
        };
        return x;
    }

    private async Task<OrgGroupComponent> Convert(global::OrgStructure.Model.OrgGroups.OrgGroupComponent self, global::OrgStructure.Model.Organization organization)
    {
        return new OrgGroupComponent
        {
            Type = Convert(self.Type),
            Tokens = await queryToTokensConverter.GetTokens(self.Query, organization),
        };
    }

    /// <summary>
    /// Converts by member name, so the source and target enums must share names; a name with no
    /// match makes Enum.Parse throw.
    /// </summary>
    private static OrgGroupComponentType Convert(global::OrgStructure.Model.OrgGroups.OrgGroupComponentType self)
    {
        return Enum.Parse<OrgGroupComponentType>(self.ToString());
    }

    private static OrgGroupType Convert(global::OrgStructure.Model.OrgGroups.OrgGroupType self)
    {
        return Enum.Parse<OrgGroupType>(self.ToString());
    }
}
