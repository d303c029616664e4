using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Profiles;

namespace Demands.Services;

/// <summary>
/// The document engine: loads documents, offers the actions and command blanks a profile may use
/// on a document, and runs commands (the action, then its triggers).
/// </summary>
public interface IDocumentService
{
    /// <summary>
    /// Null when no document has this id.
    /// </summary>
    Task<Document?> Get(Guid documentId);

    /// <summary>
    /// Reads the stored document past the cache; null when no document has this id.
    /// </summary>
    Task<Document?> GetBypassCache(Guid documentId);

    /// <summary>
    /// Throws when no document has this id.
    /// </summary>
    Task<Document> GetDocument(Guid documentId);

    /// <summary>
    /// The document together with its details; null when no document has this id.
    /// </summary>
    Task<DocumentDetails?> GetDetails(Guid documentId);

    /// <summary>
    /// Creates a new draft of the given type authored by the profile, under the given id.
    /// </summary>
    Task<Document> CreateNewDocument(DocumentType documentType, Profile profile, Guid documentId);

    /// <summary>
    /// Runs the transaction under the lock of the document and saves the document it returns.
    /// </summary>
    Task ExecuteTransaction(Guid documentId, Func<Task<Document>> transaction);

    /// <summary>
    /// Runs the work as one operation: what its commands change is saved together when it ends,
    /// and nothing of it when one of them is refused.
    /// </summary>
    Task ExecuteOperation(Func<Task> operation);

    /// <summary>
    /// Validates and executes the command's action, then the triggers subscribed to it.
    /// </summary>
    Task ExecuteCommand(IDocumentCommand command);

    /// <summary>
    /// The action of the document's type that runs commands of this type for the profile; null
    /// when the type has none or the profile cannot execute it.
    /// </summary>
    IDocumentAction? GetActionFor<TCommand>(Document document, Profile profile)
        where TCommand : IDocumentCommand;

    /// <summary>
    /// Every action of the document's type.
    /// </summary>
    IReadOnlyList<IDocumentAction> GetAllActionsFor(Document document, Profile profile);

    /// <summary>
    /// The executable command blanks of this type for the profile, one per delegation it may act
    /// under; empty when none.
    /// </summary>
    IReadOnlyList<TCommand> GetCommandsBlanksFor<TCommand>(Document document, Profile profile)
        where TCommand : IDocumentCommand;
}
