/*
 * Print-side employee with name parts, gender, facsimile and phones, implementing IEmployee so it
 * can be passed where an employee is expected.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.Organization;

namespace Demands.Printing.DinkToDPF.DTO;

public class EmployeePrintDTO : PrintDTO, IEmployee
{
    /// <summary>
    /// Phones starts as an empty list rather than null.
    /// </summary>
    public EmployeePrintDTO()
    {
        Phones = new List<string>();
    }

    public Guid Id { get; set; }

    public string FirstName { get; set; }
    public string LastName { get; set; }
    public string MiddleName { get; set; }
    public Gender Gender { get; set; }
    public Facsimile Facsimile { get; set; }
    public IReadOnlyList<string> Phones { get; set; }
}
