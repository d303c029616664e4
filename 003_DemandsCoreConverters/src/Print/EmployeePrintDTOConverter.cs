using Demands.Core.Model.Organization;
using Demands.Printing.DinkToDPF.DTO;

namespace Demands.Core.Converters.Print
{
    /// <summary>
    /// An employee as printed: name, gender, facsimile and phones, member for member.
    /// </summary>
    public class EmployeePrintDTOConverter : AutomapperPrintDTOConverter<Employee, EmployeePrintDTO>
    {
    }
}
