/*
 * Print-side appointment data: its id, the holder as an employee DTO, and the post and unit names.
 */
using System;

namespace Demands.Printing.DinkToDPF.DTO;

public class AppointmentPrintDTO : PrintDTO
{
    public Guid Id { get; set; }
    public EmployeePrintDTO Employee { get; set; }
    public string FullPostName { get; set; }
    public string OrgUnitName { get; set; }
}
