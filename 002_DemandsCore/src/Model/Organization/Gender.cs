namespace Demands.Core.Model.Organization;

/// <summary>
/// Male is 0, so an unset Gender reads as Male.
/// </summary>
public enum Gender
{
    Male,
    Female,

    // Aliases: names other parts use for the members above (same values).
    Man = Male, // set by 006 EmployeeAndAppointmentBuilder
    Woman = Female, // set by 006 EmployeeAndAppointmentBuilder
    Feminine = Female // read by SaveDocument note
}
