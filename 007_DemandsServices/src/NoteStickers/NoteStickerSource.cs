using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.NoteStickers;

/// <summary>
/// Класс содержит данные, необходимые для создания заметки истории документа.
/// </summary>
/// <typeparam name="TCommand">Тип команда, с которым работает фабрика.</typeparam>
public class NoteStickerSource<TCommand>
    where TCommand : class, IDocumentCommand
{
    /// <summary>
    /// Команда.
    /// </summary>
    public TCommand Command { get; private set; }

    /// <summary>
    /// Документ.
    /// </summary>
    public Document Document { get; private set; }

    /// <summary>
    /// Событие истории.
    /// </summary>
    public DocumentHistoryItem HistoryItem { get; private set; }

    /// <summary>
    /// Получатель.
    /// </summary>
    public Profile Receiver { get; private set; }

    /// <summary>
    /// Данные профиля.
    /// </summary>
    public ProfileHistoryItem ProfileHistoryItem { get; private set; }

    /// <summary>
    /// Конструктор.
    /// </summary>
    /// <param name="document">Документ.</param>
    /// <param name="historyItem">Событие истории.</param>
    /// <param name="receiver">Получатель.</param>
    public NoteStickerSource(Document document, DocumentHistoryItem historyItem, Profile receiver, ProfileHistoryItem profileHistoryItem = null)
    {
        // All values are set once here; the setters are private, so a source never changes after
        // construction.
        ProfileHistoryItem = profileHistoryItem;
        Document = document;
        HistoryItem = historyItem;
        // The double cast throws InvalidCastException if the command is not a TCommand. When
        // historyItem is null, Command ends up null.
        Command = (TCommand)(object)historyItem?.Command;
        Receiver = receiver;
    }
}
