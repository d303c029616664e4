/*
 * Autocomplete card for an appointment, keyed by the appointment Id, with the employee's full name
 * as text and the post with org unit numbers as description.
 */
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services.Extensions;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Items;

public class AppointmentAutocompleteItem : AutocompleteItem
{
    /// <summary>
    /// Reads appointment.Employee, so both must be non-null.
    /// </summary>
    public AppointmentAutocompleteItem(Appointment appointment) : base(
        appointment.Id,
        appointment.Employee.GetFullName(),
        appointment.GetFullPostNameWithOrgUnitNumbers())
    {
    }

    /// <summary>
    /// Leaves Data null.
    /// </summary>
    public AppointmentAutocompleteItem()
    {
    }
}
