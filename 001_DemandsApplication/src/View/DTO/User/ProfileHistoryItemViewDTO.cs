using Demands.Application.View.DTO.DocumentLists;

namespace Demands.Application.View.DTO.User;

/// <summary>
/// ДТО для сущности документ истории приложения
/// </summary>
public class ProfileHistoryItemViewDTO : ViewDTO
{
    /// <summary>
    /// Идентификатор элемента истории
    /// </summary>
    public Guid Id { get; set; }

    /// <summary>
    /// Идентификатор документа
    /// </summary>
    public Guid DocumentId { get; set; }

    /// <summary>
    /// Дата и время открытия документа
    /// </summary>
    public DateTime Date { get; set; }

    /// <summary>
    /// Номер документа
    /// </summary>
    public string Number { get; set; } = null!;

    /// <summary>
    /// Подзаголовок
    /// </summary>
    public string SubTitle { get; set; } = null!;

    /// <summary>
    /// Отображаемый тип документа
    /// </summary>
    public string Type { get; set; } = null!;
    
    /// <summary>
    /// Иконка
    /// </summary>
    public IconViewDTO? Icon { get; set; }

    /// <summary>
    /// Название
    /// </summary>
    public string Title { get; set; } = null!;

    /// <summary>
    /// Был ли просмотрен
    /// </summary>
    public bool IsRead { get; set; }
}
