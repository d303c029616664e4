using OrgStructure;
using OrgStructure.Model;
using OrgStructure.Model.OrgGroups;
using OrgStructure.Search;

namespace Demands.Tests;

/// <summary>
/// The org-structure stand-in's rules that the organization view rests on, over example/orgstructure.json.
/// </summary>
public class OrgStructureDataTests
{
    private static readonly Guid RootId = Guid.Parse("10000000-0000-0000-0000-000000000001");
    private static readonly Guid LegalId = Guid.Parse("10000000-0000-0000-0000-000000000003");

    private static Organization ReadExample()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir!.FullName, "example", "orgstructure.json")))
        {
            dir = dir.Parent;
        }

        using var stream = File.OpenRead(Path.Combine(dir.FullName, "example", "orgstructure.json"));
        return OrganizationReader.Read(stream);
    }

    [Fact]
    public void Unit_parents_run_up_to_the_root_organization()
    {
        var organization = ReadExample();
        var legal = organization.OrgUnits[LegalId];

        Assert.Equal([RootId], legal.GetAllParentOrgUnits().Select(x => x.Id));
        Assert.Same(organization.OrgUnits[RootId], legal.GetOrganizationOrgUnit());
        Assert.Same(organization.OrgUnits[RootId], organization.OrgUnits[RootId].GetHiLevelOrgUnit());
    }

    [Fact]
    public void Appointment_is_active_through_its_last_day_and_the_held_one_is_main()
    {
        var organization = ReadExample();
        var ended = organization.FindAppointment(Guid.Parse("40000000-0000-0000-0000-000000000005"))!;

        Assert.True(ended.IsActive(new DateTime(2021, 12, 31)));
        Assert.False(ended.IsActive(new DateTime(2022, 1, 1)));
        Assert.Equal(Guid.Parse("40000000-0000-0000-0000-000000000006"), ended.Person.MainAppointment!.Id);
        Assert.Equal("Сидоров", ended.StaffPosition.Appointment!.Person.LastName);
    }

    [Fact]
    public async Task Group_composition_takes_active_holders_under_a_unit_less_negative_tokens()
    {
        var organization = ReadExample();

        var lawyers = await organization.OrgGroups.GetComposition(organization.OrgGroups.Single().Components);
        Assert.Equal(["Кузнецова", "Смирнов"], lawyers.People.Values.Select(x => x.LastName).Order());

        var allButLegal = await organization.OrgGroups.GetComposition(
        [
            new OrgGroupComponent
            {
                Type = OrgGroupComponentType.Appointments,
                Tokens =
                [
                    new OrgGroupToken { Definition = OrgStructureSearchTokens.Appointment.OrgUnitAndAncestors, Id = RootId },
                    new OrgGroupToken { Definition = OrgStructureSearchTokens.Appointment.OrgUnitAndAncestors, Id = LegalId, IsNegative = true }
                ]
            }
        ]);
        // Смирнов's ended appointment in the accounts office does not count.
        Assert.Equal(["Волкова", "Иванов", "Петрова", "Сидоров"], allButLegal.Appointments.Values.Select(x => x.Person.LastName).Order());
    }
}
