/*
 * Builds the org structure services from the example JSON file and checks the organization view
 * they produce and the services that read it. Start walks up from the test output directory until
 * it finds the example file, then registers the services with that path. Each test builds its own
 * provider, so a relation or group added in one test is not seen in another. The fixed Guids are
 * ids of entries in the example file, and every assertion depends on its contents: units,
 * appointments, a substitution, a lawyers group and the relations between them.
 */
using Demands.Core.Configurations;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Services.OrgStructure;
using Microsoft.Extensions.DependencyInjection;
using OrgStructure.Search;
using Salazki.SearchEngine;

namespace Demands.Tests;

/// <summary>
/// The organization view built by the builder chain from example/orgstructure.json, and the org services over it.
/// </summary>
public class OrgStructureViewTests
{
    /// <summary>
    /// These ids have to match entries in the example file, or the dictionary lookups below throw
    /// KeyNotFoundException.
    /// </summary>
    private static readonly Guid RootId = Guid.Parse("10000000-0000-0000-0000-000000000001");
    private static readonly Guid AccountsId = Guid.Parse("10000000-0000-0000-0000-000000000002");
    private static readonly Guid LegalId = Guid.Parse("10000000-0000-0000-0000-000000000003");
    private static readonly Guid DirectorAppointmentId = Guid.Parse("40000000-0000-0000-0000-000000000001");
    private static readonly Guid ChiefAccountantAppointmentId = Guid.Parse("40000000-0000-0000-0000-000000000002");
    private static readonly Guid AccountantAppointmentId = Guid.Parse("40000000-0000-0000-0000-000000000003");
    private static readonly Guid LawyerAppointmentId = Guid.Parse("40000000-0000-0000-0000-000000000006");
    private static readonly Guid SecretaryAppointmentId = Guid.Parse("40000000-0000-0000-0000-000000000007");
    private static readonly Guid KuznetsovaId = Guid.Parse("30000000-0000-0000-0000-000000000040");
    private static readonly Guid SidorovId = Guid.Parse("30000000-0000-0000-0000-000000000030");
    private static readonly Guid LawyersId = Guid.Parse("60000000-0000-0000-0000-000000000001");

    private static ServiceProvider Start()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Climbs one directory per pass. If no ancestor holds the file, the walk reaches a null
        // parent and fails there.
        while (!File.Exists(Path.Combine(dir!.FullName, "example", "orgstructure.json")))
        {
            dir = dir.Parent;
        }

        var services = new ServiceCollection();
        services.AddOrgStructureServices(new OrgStructureConfiguration
        {
            FakeOrganizationJSONFilePath = Path.Combine(dir.FullName, "example", "orgstructure.json")
        });
        return services.BuildServiceProvider();
    }

    [Fact]
    public void Builder_chain_fills_units_bosses_groups_substitutions_and_relations()
    {
        // All services in these tests read the same view instance that the container resolves.
        var view = Start().GetRequiredService<DemandsOrganizationView>();

        var accounts = view.OrgUnits[AccountsId];
        Assert.Equal(RootId, view.RootOrgUnit.Id);
        // The root unit is the only organization in the example.
        Assert.Equal([view.RootOrgUnit], view.Organizations);
        // Boss is nullable; the example gives the accounts unit a boss.
        Assert.Equal("Петрова", accounts.Boss!.LastName);
        Assert.Same(view.RootOrgUnit, accounts.OrganizationOrgUnit);
        Assert.Same(accounts, view.Appointments[AccountantAppointmentId].OrgUnit);
        // SecretariesBosses maps a secretary's appointment to the appointment that secretary
        // serves, here the director's.
        Assert.Same(view.Appointments[DirectorAppointmentId], view.SecretariesBosses[view.Appointments[SecretaryAppointmentId]]);

        // The group's query comes back as one token of the legal department, and its composition holds the unit's people.
        var token = view.OrgGroups[LawyersId].Components.Single().Tokens.Single();
        // The token id comes from the unit's Guid through TokenIds.Of, which is the same id the
        // component search further down produces for a unit.
        Assert.Equal((TokenIds.Of(LegalId), "Юридический отдел", false), (token.Id, token.Text, token.IsNegative));
        // Sorted, so the comparison does not depend on the order of the composition.
        Assert.Equal(["Кузнецова", "Смирнов"], view.CompositionByOrgGroupId[LawyersId].Employees.Select(x => x.LastName).Order());

        // Single requires the example to hold exactly one substitution.
        var substitution = view.Substitutions.Values.Single();
        Assert.Equal(("Сидоров", ChiefAccountantAppointmentId), (substitution.Substitute.LastName, substitution.Appointment.Id));
        // Relations are keyed by the dependent's id; the director's only relation is an assistance
        // relation.
        Assert.IsType<AssistanceRelation>(view.DependentIdsRelationsMap[DirectorAppointmentId].Single());
    }

    [Fact]
    public void Org_units_give_bosses_and_the_hierarchy()
    {
        var orgUnits = Start().GetRequiredService<IOrgUnitService>();

        Assert.Equal("Кузнецова", orgUnits.GetRequiredBoss(LegalId).Employee.LastName);
        // The order of children is not relied on, so the ids are sorted. A child of the root has
        // only the root as its ancestor.
        Assert.Equal([AccountsId, LegalId], orgUnits.GetChildren(RootId).Select(x => x.Id).Order());
        Assert.Equal([RootId], orgUnits.GetAncestors(LegalId).Select(x => x.Id));
        // The root has no parent, and this comes back as null rather than as an exception.
        Assert.Null(orgUnits.GetParent(RootId));
    }

    [Fact]
    public void Substitution_holds_only_between_its_dates()
    {
        var provider = Start();
        var chiefAccountant = provider.GetRequiredService<DemandsOrganizationView>().Appointments[ChiefAccountantAppointmentId];
        var substitutions = provider.GetRequiredService<ISubstitutionService>();

        // The substitution is matched by date: the last day of 2027 falls inside its period and
        // the end of November 2026 falls outside.
        Assert.Equal("Сидоров", substitutions.GetFor(chiefAccountant, new DateOnly(2027, 12, 31)).Single().Substitute.LastName);
        Assert.Empty(substitutions.GetFor(chiefAccountant, new DateOnly(2026, 11, 30)));
    }

    [Fact]
    public async Task Group_editors_come_from_relations_and_an_added_relation_counts()
    {
        var provider = Start();
        var view = provider.GetRequiredService<DemandsOrganizationView>();
        var relations = provider.GetRequiredService<IOrgRelationService>();
        var lawyers = view.OrgGroups[LawyersId];

        // Editors come from group-editor relations between an employee and the group; the legal
        // unit's boss has one and the accountant does not.
        Assert.True(relations.IsOrgGroupEditor(view.Employees[KuznetsovaId], lawyers));
        Assert.False(relations.IsOrgGroupEditor(view.Employees[SidorovId], lawyers));

        // The new relation takes its type from the service by the well-known editor type id, with
        // the employee as Principle and the group as Dependent.
        await relations.AddRelation(new OrgRelation<Employee, OrgGroup>
        {
            Type = relations.GetType(OrgRelationType.OrgGroupEditorId),
            Principle = view.Employees[SidorovId],
            Dependent = lawyers
        });
        // The relation added through the service is seen at once by the same service instance.
        Assert.True(relations.IsOrgGroupEditor(view.Employees[SidorovId], lawyers));
    }

    [Fact]
    public async Task Search_finds_by_every_word_of_the_name_or_post()
    {
        var search = Start().GetRequiredService<IOrgStructureSearchService>();

        // Every word of the query has to match part of the name, so a first name together with a
        // surname prefix finds one employee.
        Assert.Equal(["Петрова"], (await search.SearchEmployees("мария петр")).Select(x => x.LastName));
        Assert.Equal(["Смирнов"], (await search.SearchAppointments("юрисконсульт")).Select(x => x.Employee.LastName));
        // A prefix of the unit's name is enough to find it.
        Assert.Equal([LegalId], (await search.SearchOrgUnits("юридич")).Select(x => x.Id));
    }

    [Fact]
    public void Supervisors_are_the_bosses_above_and_subordinates_those_below()
    {
        var appointments = Start().GetRequiredService<IAppointmentService>();

        // Supervisors are listed upward, nearest first: the boss of the accountant's unit, then
        // the director above that unit.
        Assert.Equal([ChiefAccountantAppointmentId, DirectorAppointmentId], appointments.GetSupervisors(AccountantAppointmentId).Select(x => x.Id));
        Assert.Equal([DirectorAppointmentId], appointments.GetSupervisors(ChiefAccountantAppointmentId).Select(x => x.Id));
        // For several appointments only the supervisor above both is returned, the director.
        Assert.Equal([DirectorAppointmentId], appointments.GetSupervisors([AccountantAppointmentId, LawyerAppointmentId]).Select(x => x.Id));
        Assert.Equal([AccountantAppointmentId], appointments.GetSubordinates(ChiefAccountantAppointmentId).Select(x => x.Id));
        Assert.Equal(5, appointments.GetSubordinates(DirectorAppointmentId).Count);
        Assert.Equal([SecretaryAppointmentId], appointments.GetSecretaries(DirectorAppointmentId).Select(x => x.Id));
    }

    [Fact]
    public async Task Group_holders_come_from_its_composition_and_a_created_group_is_resolved()
    {
        var provider = Start();
        var groups = provider.GetRequiredService<IOrgGroupService>();
        var lawyers = groups.Get(LawyersId)!;

        // A group has a holder when any of the given employee ids is in its composition.
        Assert.True(groups.CheckGroupHasAnyHolder(lawyers, new HashSet<Guid> { KuznetsovaId }));
        Assert.False(groups.CheckGroupHasAnyHolder(lawyers, new HashSet<Guid> { SidorovId }));

        // The token a seeder takes for a unit, as 004's OrgGroupsSeeder asks for it.
        var found = await provider.GetRequiredService<IOrgGroupComponentService>().SearchTokens(
            "Бухгалтерия", OrgGroupComponentType.Appointments, [], new HashSet<string> { OrgStructureSearchTokens.Appointment.OrgUnitAndAncestors });
        // Single on both levels: the unit name must give exactly one group with one token.
        var accountsToken = found.Single().Tokens.Single();
        Assert.Equal(TokenIds.Of(AccountsId), accountsToken.Id);

        var accountants = new OrgGroup
        {
            Name = "Бухгалтеры",
            Components =
            [
                new OrgGroupComponent
                {
                    Type = OrgGroupComponentType.Appointments,
                    Tokens = [accountsToken]
                }
            ]
        };
        // After Create, GetComposition resolves the unit token to the appointments of the accounts
        // unit, the chief accountant and the accountant.
        await groups.Create(accountants);
        Assert.Equal([ChiefAccountantAppointmentId, AccountantAppointmentId], groups.GetComposition(accountants).Appointments.Select(x => x.Id).Order());
    }
}
