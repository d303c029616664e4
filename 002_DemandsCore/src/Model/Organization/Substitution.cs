using Demands.Core.Model.Extensions;

namespace Demands.Core.Model.Organization;

/// <summary>
/// Замещение
/// </summary>
public class Substitution : Entity
{
    /// <summary>
    /// Инициализация
    /// </summary>
    public Substitution(Guid id)
    {
        // The id is supplied by the caller, and every other member is required, so an object
        // initializer must set them all.
        Id = id;
    }

    /// <summary>
    /// Замещающий сотрудник
    /// </summary>
    public required Employee Substitute { get; set; }

    /// <summary>
    /// Замещаемая должность
    /// </summary>
    public required Appointment Appointment { get; set; }

    /// <summary>
    /// Начало периода замещения
    /// </summary>
    public required DateTime From { get; set; }

    /// <summary>
    /// Конец периода замещения
    /// </summary>
    public required DateTime To { get; set; }

    /// <summary>
    /// Основание замещения
    /// </summary>
    public required string Reason { get; set; }

    /// <summary>
    /// Номер приказа/распоряжения
    /// </summary>
    public required string OrderNumber { get; set; }
    /// <summary>
    /// Nullable but required: the initializer must assign it explicitly, even if the value is null.
    /// </summary>
    public required Guid? CreatorPersonId { get; set; }

    /// <summary>
    /// Id групповой операции
    /// </summary>
    public required Guid BatchId { get; set; }

    /// <summary>
    /// Может ли быть в период замещения доступ к НСИ секретных работ
    /// </summary>
    /// <remarks>
    /// По умолчанию нет доступа, для разрешения нужно явное указания во время создания замещения
    /// </remarks>
    public required bool CanAccessSecurityClassificationDocuments { get; set; }

    /// <inheritdoc />
    public override string ToString()
    {
        // Null-conditional access keeps ToString from throwing on a partly built substitution,
        // even though the members are declared required.
        return
            $"{Substitute?.GetLastNameWithInitials()}->{Appointment?.Employee?.GetLastNameWithInitials()} from {From:d} to {To:d} with Id:{Id}";
    }
}
