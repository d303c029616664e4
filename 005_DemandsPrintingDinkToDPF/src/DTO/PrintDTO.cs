/*
 * Empty base of every print DTO here; the converter helpers restrict their target type to it.
 */
namespace Demands.Printing.DinkToDPF.DTO;

public class PrintDTO
{
}
