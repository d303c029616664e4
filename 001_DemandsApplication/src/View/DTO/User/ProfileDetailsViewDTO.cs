namespace Demands.Application.View.DTO.User;

/// <summary>
/// ДТО подробностей исполнителя
/// </summary>
public class ProfileDetailsViewDTO : ViewDTO
{
	/// <summary>
	/// Профиль
	/// </summary>
	public ProfileViewDTO Profile { get; set; } = null!;

	/// <summary>
	/// Ограничения роли
	/// </summary>
	public ProfileRestrictionsViewDTO Restrictions { get; set; } = null!;
	
	/// <summary>
	/// Конструктор по умолчанию
	/// </summary>
	public ProfileDetailsViewDTO() { }
}
