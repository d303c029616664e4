using Demands.Application.View.DTO.Command.Users;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.OrgGroups;
using Demands.Application.View.DTO.Queries.Users;

namespace Demands.Application.View.DTO.User;

/// <summary>
/// ДТО пользователя
/// </summary>
public class UserViewDTO : ViewDTO
{
	/// <summary>
	/// Профили пользователя
	/// </summary>
	public ICollection<AggregatedProfileViewDTO> AggregatedProfiles { get; set; }

	/// <summary>
	/// Сотрудник - владелец аккаунта
	/// </summary>
	public EmployeeViewDTO Employee { get; set; } = null!;

    /// <summary>
    /// Бейдж о режиме/типе демонстрационной версии
    /// </summary>
	public BadgeViewDTO? ProductModeBadge { get; set; }

    /// <summary>
    /// Показывать ли поля склонения
    /// </summary>
    public bool ShowDeclension { get; set; }

    /// <summary>
    /// Отображать кнопку "Выйти"
    /// </summary>
    public bool ShowLogoutButton { get; set; }

    /// <summary>
    /// Отображать меню организации
    /// </summary>
    public bool ShowOrganization { get; set; } = true;

    /// <summary>
    /// Отображать настройки пользователя
    /// </summary>
    public bool ShowUserSettings { get; set; } = true;

    /// <summary>
    /// Дополнительные ссылки
    /// </summary>
    public IReadOnlyCollection<AppLinkViewDTO> AppLinks { get; set; } = Array.Empty<AppLinkViewDTO>();

	/// <summary>
	/// Запрос настроек профиля
	/// </summary>
	public GetSettingsQueryViewDTO GetSettingsQuery { get; set; } = null!;

	/// <summary>
	/// Запрос истории профиля
	/// </summary>
	public GetProfileHistoryQueryViewDTO GetHistoryQuery { get; set; } = null!;

	/// <summary>
	/// Команда пометки элемента истории профиля как просмотренного
	/// </summary>
	public MarkProfileHistoryAsReadCommandViewDTO MarkHistoryAsReadCommand { get; set; } = null!;

	/// <summary>
	/// Запрос заявлений в группы должностей
	/// </summary>
	public GetOrgGroupRequestsQueryViewDTO GetOrgGroupRequestsQuery { get; set; } = null!;

	/// <summary>
	/// Конструктор по умолчанию
	/// </summary>
	public UserViewDTO()
	{
		// AggregatedProfiles starts as an empty list so a user without profiles serializes an
		// empty collection and callers can add without a null check. AppLinks likewise defaults to
		// an empty array. ShowOrganization and ShowUserSettings default to true, so those menus
		// appear unless they are explicitly disabled. The query and command properties have no
		// default and stay null until the converter assigns them.
		AggregatedProfiles = new List<AggregatedProfileViewDTO>();
	}

    /// <summary>
    /// Ссылка виджета
    /// </summary>
    public class AppLinkViewDTO
    {
        /// <summary>
        /// Идентификатор ссылки виджета
        /// </summary>
        public string Name { get; set; } = null!;
        
        /// <summary>
        /// Наименование
        /// </summary>
        public string DisplayName { get; set; } = null!;

        /// <summary>
        /// Ссылка виджета
        /// </summary>
        public string Url { get; set; } = null!;

        /// <summary>
        /// Конструктор по умолчанию
        /// </summary>
        public AppLinkViewDTO() { }
    }
}
