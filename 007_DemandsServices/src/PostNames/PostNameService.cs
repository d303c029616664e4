using Demands.Core;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Services.PostNames;

/// <summary>
/// Names a post for display. A formatting pass runs the steps in turn until one sets the result:
/// a top manager's post stands alone, a full post name is followed by its unit (in the genitive,
/// by number or by symbol and number), otherwise the post alone; the organization is appended
/// when asked for. Only the post itself is declined; the unit stays in the genitive.
/// </summary>
public class PostNameService(
    IAppointmentService appointmentService,
    IOrgRelationService relationService,
    IDeclensionService declension) : IPostNameService
{
    public string GetPostNameWithOrgUnitNumber(Appointment self, DeclensionCase? declensionCase = null) =>
        GetPostName(self, new PostNameFormatterSettings
        {
            IsFullPostName = true,
            DeclensionCase = declensionCase,
            OrgUnitNameFormat = OrgUnitNameFormat.NumberWithSymbol
        });

    /// <summary>
    /// With <paramref name="forceForceAssistant"/> an assistant's post names whom the employee assists.
    /// </summary>
    public string GetFullPostNameWithOrganization(Appointment self, bool addOrganization = false, bool forceForceAssistant = false)
    {
        var postName = GetPostName(self, new PostNameFormatterSettings { IsFullPostName = true, HasOrganization = addOrganization });
        var assisted = forceForceAssistant
            ? relationService.GetActualAssistantRelations(self.Employee).Select(x => x.Appointment.Employee).Distinct().ToList()
            : [];
        return assisted.Count == 0
            ? postName
            : $"{postName}, помощник {string.Join(", ", assisted.Select(x => declension.LastNameWithInitials(x, DeclensionCase.Genitive)))}";
    }

    public string GetPostNameWithOrganization(Appointment self) =>
        GetPostName(self, new PostNameFormatterSettings { HasOrganization = true });

    public string GetFullPostNameInDeclension(Appointment self, DeclensionCase? declensionCase = null) =>
        GetFullPostNameInDeclensionOrNull(self, declensionCase) ?? GetPostName(self, new PostNameFormatterSettings { IsFullPostName = true });

    /// <summary>
    /// Null when there is no appointment or its post could not be declined into the case.
    /// </summary>
    public string GetFullPostNameInDeclensionOrNull(Appointment self, DeclensionCase? declensionCase = null)
    {
        if (self == null)
        {
            return null;
        }

        if (declensionCase is not (null or DeclensionCase.Nominative) && Decline(self.PostName, declensionCase) == self.PostName)
        {
            return null;
        }

        return GetPostName(self, new PostNameFormatterSettings { IsFullPostName = true, DeclensionCase = declensionCase });
    }

    public string GetFullPostNameWithOrganizationOrNull(Appointment self, bool addOrganization = false) =>
        self == null ? null : GetFullPostNameWithOrganization(self, addOrganization);

    public string GetPostName(Appointment appointment, PostNameFormatterSettings settings)
    {
        var context = new PostNameFormatContext(appointment, settings);
        foreach (var step in new Action<PostNameFormatContext>[] { TopManager, WithOrgUnit, PostOnly })
        {
            if (context.HasResult)
            {
                break;
            }

            step(context);
        }

        var unit = appointment.OrgUnit ?? appointment.OperationOrgUnit;
        var organization = unit == null ? null : IsOrganization(unit) ? unit : unit.OrganizationOrgUnit;
        if (settings.HasOrganization && organization != null)
        {
            context.Result += ", " + (organization.ShortName ?? organization.Name);
        }

        return context.Result;
    }

    private void TopManager(PostNameFormatContext context)
    {
        if (context.Settings.IsFullPostName && appointmentService.IsTopManager(context.Appointment))
        {
            context.Result = Decline(context.Appointment.PostName, context.Settings.DeclensionCase);
        }
    }

    private void WithOrgUnit(PostNameFormatContext context)
    {
        var postName = context.Appointment.PostName;
        var unit = context.Appointment.OrgUnit ?? context.Appointment.OperationOrgUnit;
        if (!context.Settings.IsFullPostName || unit == null || IsOrganization(unit))
        {
            return;
        }

        var unitName = context.Settings.OrgUnitNameFormat switch
        {
            OrgUnitNameFormat.Number => unit.Number,
            OrgUnitNameFormat.NumberWithSymbol => string.Join(" ", new[] { unit.ShortName, unit.Number }.Where(x => !x.IsNullOrWhiteSpace())),
            _ => declension.Phrase(unit.Name ?? "", DeclensionCase.Genitive)
        };

        // A post that already names its unit ("начальник юридического отдела") gets nothing added.
        context.Result = unitName.IsNullOrWhiteSpace() || postName.Contains(unitName, StringComparison.OrdinalIgnoreCase)
            ? Decline(postName, context.Settings.DeclensionCase)
            : $"{Decline(postName, context.Settings.DeclensionCase)} {unitName}";
    }

    private void PostOnly(PostNameFormatContext context) =>
        context.Result = Decline(context.Appointment.PostName, context.Settings.DeclensionCase);

    private string Decline(string postName, DeclensionCase? declensionCase) =>
        declensionCase is null or DeclensionCase.Nominative ? postName : declension.Phrase(postName, declensionCase.Value);

    private static bool IsOrganization(OrgUnit unit) =>
        unit.Level is OrgUnitLevel.Root or OrgUnitLevel.Organization || unit.OrganizationOrgUnit == unit;
}
