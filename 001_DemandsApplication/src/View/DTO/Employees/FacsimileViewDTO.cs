/*
 * Holds a facsimile value together with its baseline, width and height as doubles.
 */
namespace Demands.Application.View.DTO.Employees;
public class FacsimileViewDTO : ViewDTO
{
    public string Value { get; set; }
    public double Baseline { get; set; }
    public double Width { get; set; }
    public double Height { get; set; }
}
