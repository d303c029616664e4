namespace Demands.Application.View.DTO.User;

/// <summary>
/// ДТО параметров, предъявляемых к паролю
/// </summary>
public class PasswordRequirementsViewDTO : ViewDTO
{
	/// <summary>
	/// Минимальная длина
	/// </summary>
	public int RequiredLength { get; set; }
	/// <summary>
	/// Минимальное количество уникальных символов
	/// </summary>
	public int RequiredUniqueChars { get; set; }
	/// <summary>
	/// Требуется по крайней мере один неалфавитный символ
	/// </summary>
	public bool RequireNonAlphanumeric { get; set; }
	/// <summary>
	/// Требуется по крайней мере одна строчная буква
	/// </summary>
	public bool RequireLowercase { get; set; }
	/// <summary>
	/// Требуется по крайней мере одна заглавная буква
	/// </summary>
	public bool RequireUppercase { get; set; }
	/// <summary>
	/// Требуется по крайней мере одна цифра
	/// </summary>
	public bool RequireDigit { get; set; }

	/// <summary>
	/// Конструктор по умолчанию
	/// </summary>
	public PasswordRequirementsViewDTO() { }
}
