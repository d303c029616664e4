using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View.DTO.User;

/// <summary>
/// ДТО объединенного профиля
/// </summary>
public class AggregatedProfileViewDTO : ViewDTO
{
    /// <summary>
    /// Идентификатор
    /// </summary>
    public Guid Id { get; set; }
    
    /// <summary>
    /// Тип
    /// </summary>
    public ProfileType Type { get; set; }

    /// <summary>
    /// Доступен для выбора
    /// </summary>
    public bool IsAvailable { get; set; }
    
    /// <summary>
    /// Должность
    /// </summary>
    public AppointmentViewDTO Appointment { get; set; } = null!;

    /// <summary>
    /// Исполнители с данной ролью
    /// </summary>
    public List<ProfileDetailsViewDTO> Profiles { get; set; }

    /// <summary>
    /// Разделы для них
    /// </summary>
    public List<SectionViewDTO> Sections { get; set; }

    /// <summary>
    /// Раздел по умолчанию
    /// </summary>
    public Guid LandingSectionId { get; set; }

    /// <summary>
    /// Конструктор по умолчанию
    /// </summary>
    public AggregatedProfileViewDTO()
    {
        // A new profile group is selectable unless a converter explicitly turns it off. Sections
        // starts empty so callers can add to it directly, but Profiles stays null until it is
        // assigned.
        IsAvailable = true;
        Sections = new();
    }
}
