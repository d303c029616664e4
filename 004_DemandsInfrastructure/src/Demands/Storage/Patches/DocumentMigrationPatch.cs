/*
 * Defines migration patches for stored documents. A caller checks CanApply, then ApplyAsync casts
 * the document to TDocument and runs ApplyPatchAsync, which by default calls the synchronous
 * ApplyPatch. It then records PatchDate in the document's Versions under TypeId. The prepatch
 * hooks work on the DTO alone, and IsPrepatchRequired defaults to false.
 */
using System.Threading.Tasks;
using Demands.Core.Data.DTO;
using Demands.Core.Model.Documents;

namespace Demands.Storage.Patches;

public abstract class DocumentMigrationPatch : DocumentMigrationPatch<Document>
{
    /// <summary>
    /// Patches of this non-generic form target any Document and record their date under Guid.Empty,
    /// unless a subclass overrides TypeId.
    /// </summary>
    public override Guid TypeId => Guid.Empty;
}

public abstract class DocumentMigrationPatch<TDocument> : IDocumentMigrationPatch
    where TDocument : Document
{
    public abstract Guid TypeId { get; }

    public abstract DateOnly PatchDate { get; }

    public virtual bool IsPrepatchRequired => false;

    public Type Type => typeof(TDocument);

    protected virtual bool CanApplyPatch(TDocument document, DocumentDataDTO dataDTO)
    {
        return true;
    }

    protected virtual void ApplyPatch(TDocument document, DocumentDataDTO dataDTO)
    {
    }

    protected virtual Task ApplyPatchAsync(TDocument document, DocumentDataDTO dataDTO)
    {
        ApplyPatch(document, dataDTO);
        return Task.CompletedTask;
    }

    public async Task ApplyAsync(Document document, DocumentDataDTO dataDTO)
    {
        // The cast throws InvalidCastException when the document is not a TDocument. The version
        // is written only after the patch task completes, so a failing patch leaves Versions
        // unchanged.
        await ApplyPatchAsync((TDocument)document, dataDTO);
        document.Versions[TypeId] = PatchDate;
    }

    public virtual void ApplyPrepatch(DocumentDataDTO dataDTO)
    {
    }

    public bool CanApply(Document document, DocumentDataDTO dataDTO)
    {
        return CanApplyPatch((TDocument) document, dataDTO);
    }

    public virtual bool CanApplyPrepatch(DocumentDataDTO dataDTO) => true;
}
