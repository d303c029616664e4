/*
 * Fills the view's org units from the source organization in two passes. The first pass creates
 * one unit per source unit with converted type, level and work schedules. The second pass links
 * each unit to its higher-level unit and owning organization unit and derives its display names.
 * This needs the first pass to finish, because links are resolved by Id in the view's dictionary.
 * It then picks the single live root unit and gathers the organization-type units. It declares no
 * dependencies, so other builders can rely on its units.
 */
namespace Demands.Services.OrgStructure.OrganizationViewBuilders;

using Core.Configurations;
using Core.Model.Organization;
using Solo.Toolbox.Chains;

public class OrgUnitBuilder : IDemandsOrganizationViewBuilder
{
    private OrgStructureConfiguration orgStructureConfig;

    public OrgUnitBuilder(OrgStructureConfiguration orgStructureConfig)
    {
        this.orgStructureConfig = orgStructureConfig;
    }

    public bool IsDependentOn(IChainStep step) => false;

    public Task Execute(DemandsOrganizationViewBuilderContext context)
    {
        var orgView = context.OrgView;
        var organization = context.Organization;

        foreach (var orgStructureOrgUnit in organization.OrgUnits)
        {
            var orgUnit = new OrgUnit(orgStructureOrgUnit.Id)
            {
                ExternalId = orgStructureOrgUnit.ExternalId,
                Name = orgStructureOrgUnit.Name.Replace("\n", " "),
                ShortName = orgStructureOrgUnit.ShortName,
                DisplayName = orgStructureOrgUnit.DisplayName,
                Type = GetOrgUnitType(orgStructureOrgUnit.Type),
                IsDeleted = orgStructureOrgUnit.IsDeleted,
                Description = orgStructureOrgUnit.Desription,
                Level = ConvertLevel(orgStructureOrgUnit.Level),
                WorkSchedules = GetWorkSchedules(orgStructureOrgUnit),
                Number = orgStructureOrgUnit.Number,
                Inn = orgStructureOrgUnit.Inn,
                Kpp = orgStructureOrgUnit.Kpp,
            };
            // Add is used rather than TryAdd, so a repeated source Id is not silently skipped.
            orgView.OrgUnits.Add(orgUnit.Id, orgUnit);
        }

        foreach (var orgUnit in orgView.OrgUnits.Values)
        {
            var orgStructureOrgUnit = organization.OrgUnits[orgUnit.Id];
            orgUnit.HiLevelOrgUnit = orgView.OrgUnits[global::OrgStructure.Model.OrgUnitExtentions.GetHiLevelOrgUnit(orgStructureOrgUnit).Id];

            var orgStructureOrganizationOrgUnit = global::OrgStructure.Model.OrgUnitExtentions.GetOrganizationOrgUnit(orgStructureOrgUnit);
            // The owning organization unit's Level is compared with the enum's zero value; a
            // nonzero level allows the organization to be appended to the name.
            var isOrganizationNotCurrent = orgStructureOrganizationOrgUnit.Level != 0;
            // A missing ShowOrganizationInPostNameAndOrgUnitName setting counts as true.
            var showFullOrgUnitName = (orgStructureConfig.ShowOrganizationInPostNameAndOrgUnitName ?? true) && isOrganizationNotCurrent;
            // An existing DisplayName is kept; otherwise ShortName is used, or Name when ShortName
            // is blank.
            orgUnit.DisplayName ??=
                orgUnit.ShortName.IsNullOrWhiteSpace()
                    ? orgUnit.Name
                    : orgUnit.ShortName;

            // For example, Name "Sales" with organization unit "North" gives "Sales, North" when
            // the suffix is enabled, and just "Sales" otherwise.
            orgUnit.FullDisplayName = showFullOrgUnitName
                ? $"{orgUnit.Name}, {orgStructureOrganizationOrgUnit.Name}"
                : orgUnit.Name;

            orgUnit.OrganizationOrgUnit = orgView.OrgUnits[orgStructureOrganizationOrgUnit.Id];
        }

        // SingleOrDefault throws if more than one non-deleted unit is Root; finding none raises
        // EmptyOrgStructureException.
        var rootOrgUnit = orgView.OrgUnits.Values.SingleOrDefault(x => !x.IsDeleted && x.Level == OrgUnitLevel.Root);
        if (rootOrgUnit == null)
        {
            throw new Exceptions.EmptyOrgStructureException();
        }
        orgView.RootOrgUnit = rootOrgUnit;

        // Matches the localized label that GetOrgUnitType returns for "Organization", so that
        // mapping and this filter must stay in step.
        orgView.Organizations = orgView.OrgUnits.Values.Where(x => x.Type == "Организация").ToList();

        return Task.CompletedTask;
    }

    private WorkSchedule[] GetWorkSchedules(global::OrgStructure.Model.OrgUnit orgUnit)
    {
        // Schedules are sorted by description, and each one gets exactly one break made from the
        // source break start and finish times.
        var list = orgUnit.WorkSchedules
            .OrderBy(x => x.Description)
            .Select(x => new WorkSchedule
        {
            Description = x.Description,
            StartTime = x.StartTime,
            FinishTime = x.FinishTime,
            Breaks =
            [
                new WorkScheduleBreak
                {
                    StartTime = x.BreakStartTime,
                    FinishTime = x.BreakFinishTime,
                },
            ],
            MinBreakDuration = x.MinBreakDuration,
            MaxBreakDuration = x.MaxBreakDuration,
        }).ToList();

        // A unit with no schedules gets Default, and Flexible is always added last, so the array
        // is never empty. For example, zero source schedules give [Default, Flexible], and three
        // give four entries.
        if (list.IsEmpty())
        {
            list.Add(WorkSchedule.Default);
        }

        list.Add(WorkSchedule.Flexible);

        return list.ToArray();
    }

    private string GetOrgUnitType(string orgUnitType)
    {
        return orgUnitType switch
        {
            "Organization" => "Организация",
            "Division" => "Отдел",
            "Department" => "Департамент",
            "Directorate" => "Директорат",
            "Administration" => "Администрация",
            "Bureau" => "Бюро",
            "Group" => "Группа",
            "Workshop" => "Цех",
            _ => orgUnitType,
        };
    }

    private static OrgUnitLevel ConvertLevel(global::OrgStructure.Model.OrgUnitLevel level)
    {
        return level switch
        {
            global::OrgStructure.Model.OrgUnitLevel.Root => OrgUnitLevel.Root,
            global::OrgStructure.Model.OrgUnitLevel.Organization => OrgUnitLevel.Organization,
            global::OrgStructure.Model.OrgUnitLevel.Default => OrgUnitLevel.All,
            _ => OrgUnitLevel.Unknown,
        };
    }
}
