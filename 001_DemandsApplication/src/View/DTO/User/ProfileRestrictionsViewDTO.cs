using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.User;

/// <summary>
/// ДТО ограничения доступа в рамках роли
/// </summary>
public class ProfileRestrictionsViewDTO : ViewDTO
{
	/// <summary>
	/// Подразделение, в котором можно назначить роли
	/// </summary>
	public OrgUnitViewDTO RoleEditOrgUnit { get; set; } = null!;

	/// <summary>
	/// Можно ли назначать подчиненных назначать помощников
	/// </summary>
	public bool CanEditAssistants { get; set; }

	/// <summary>
	/// Можно ли назначать подчиненным координаторов
	/// </summary>
	public bool CanEditCoordinator { get; set; }

	/// <summary>
	/// Можно ли назначать подчиненным назначать представителей
	/// </summary>
	public bool CanEditRepresentatives { get; set; }

	/// <summary>
	/// Можно ли назначать подчиненным назначать замещения
	/// </summary>
	public bool CanEditSubstitutions { get; set; }

	/// <summary>
	/// Можно ли назначать подчиненным назначать кадровиков
	/// </summary>
	public bool CanEditOrgUnitRoleEditors { get; set; }

	/// <summary>
	/// Можно ли назначать роли во всех подразделениях
	/// </summary>
	public bool CanEditRolesInAllOrgUnits { get; set; }
    
    /// <summary>
    /// Можно ли создавать документы
    /// </summary>
    public bool CanCreateDocument { get; set; }

    /// <summary>
    /// Можно ли создавать внутренние документы
    /// </summary>
    public bool CanCreateInternalDocument { get; set; }

	/// <summary>
	/// Конструктор по умолчанию
	/// </summary>
	public ProfileRestrictionsViewDTO() { }
}
