/*
 * Deletes a document of any type by setting its state to Deleted, through a sealed action closed
 * over the base Document type.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public sealed class DeleteDocumentAction : DeleteDocumentAction<Document>
    {
    }

    public abstract class DeleteDocumentAction<TDocument> : DocumentAction<DeleteDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(DeleteDocumentCommand args, TDocument document)
        {
            // The document object is kept; only its state changes.
            document.State = DocumentState.Deleted;
        }
    }
}
