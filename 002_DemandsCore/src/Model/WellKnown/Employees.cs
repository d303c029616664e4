namespace Demands.Core.Model.WellKnown;

/// <summary>
/// Идентификаторы сотрудников, для которых правила ведут себя особо.
/// </summary>
public static class Employees
{
    /// <summary>
    /// Дробышева Т. В.: при взятии в работу ей сразу предлагается исполнить документ (или отметить
    /// готовность к исполнению).
    /// </summary>
    public static readonly Guid DrobyshevaTVId = new("30000000-0000-0000-0000-0000000000d1");
}
