using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Storage.Patches;

/// <summary>
/// A dated migration step the storage applies to a stored document when it is read, unless the
/// document's Versions already hold PatchDate (or later) under TypeId.
/// </summary>
public interface IDocumentMigrationPatch
{
    /// <summary>
    /// Document type the patch is for; Guid.Empty means every type.
    /// </summary>
    Guid TypeId { get; }

    DateOnly PatchDate { get; }

    /// <summary>
    /// When true, ApplyPrepatch runs on the raw DTO before it is converted to a document.
    /// </summary>
    bool IsPrepatchRequired { get; }

    /// <summary>
    /// Model type of the documents the patch accepts.
    /// </summary>
    Type Type { get; }

    bool CanApplyPrepatch(DocumentDataDTO dataDTO);

    void ApplyPrepatch(DocumentDataDTO dataDTO);

    bool CanApply(Document document, DocumentDataDTO dataDTO);

    /// <summary>
    /// Patches the document (or its DTO) and records PatchDate in document.Versions.
    /// </summary>
    Task ApplyAsync(Document document, DocumentDataDTO dataDTO);
}
