using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.User;

/// <summary>
/// ДТО профиля
/// </summary>
public class ProfileViewDTO : ViewDTO
{
	/// <summary>
	/// Идентификатор
	/// </summary>
	public Guid Id { get; set; }
    /// <summary>
    /// Тип
    /// </summary>
    public string Type { get; set; } = null!;
    /// <summary>
    /// Можно ли назначить
    /// </summary>
    public bool IsEnabled { get; set; }
    /// <summary>
    /// Должность
    /// </summary>
    public AppointmentViewDTO Appointment { get; set; } = null!;
    /// <summary>
    /// Фактический сотрудник
    /// </summary>
    public EmployeeViewDTO RealEmployee { get; set; } = null!;

	/// <summary>
	/// Конструктор по умолчанию
	/// </summary>
	public ProfileViewDTO() { }
}
