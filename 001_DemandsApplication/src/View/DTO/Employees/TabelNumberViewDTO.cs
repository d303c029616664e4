/*
 * Pairs a tabel number value with the full post name it belongs to.
 */
using Demands.Common;

namespace Demands.Application.View.DTO.Employees;

public class TabelNumberViewDTO : ViewDTO
{
    public string Value { get; set; }
    public string FullPostName { get; set; }
}
