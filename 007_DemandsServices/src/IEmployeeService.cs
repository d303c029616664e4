using Demands.Core.Model.Organization;

namespace Demands.Services;

/// <summary>
/// Сервис работников оргструктуры.
/// </summary>
public interface IEmployeeService
{
    /// <summary>
    /// Получить работника по UID.
    /// </summary>
    public Employee GetEmployee(Guid id);

    /// <summary>
    /// Работники с указанными UID; неизвестные UID пропускаются.
    /// </summary>
    public List<Employee> GetEmployees(IEnumerable<Guid> ids);

    /// <summary>
    /// Зарегистрирован ли работник в системе (может ли получать документы).
    /// </summary>
    public bool IsRegistered(Employee employee);
}
