/*
 * Autocomplete card keyed by the appointment's StaffPositionId; compared with the appointment
 * card, post name and employee name swap roles, with the post as the text.
 */
using Demands.Services.Extensions;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Items;

public class StaffPositionAutocompleteItem : AutocompleteItem
{
    /// <summary>
    /// Reads appointment.Employee, so both must be non-null.
    /// </summary>
    public StaffPositionAutocompleteItem(Appointment appointment) : base(
        appointment.StaffPositionId,
        appointment.GetFullPostNameWithOrgUnitNumbers(),
        appointment.Employee.GetFullName())
    {
    }

    public StaffPositionAutocompleteItem()
    {
    }
}
