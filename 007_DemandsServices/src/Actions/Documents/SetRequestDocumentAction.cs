using Demands.Core.Model.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using Demands.Core.Model;

namespace Demands.Services.Actions.Documents
{
    /// <summary>
    /// Attaches a request to a document; the register and send handlers perform it for the document
    /// that answers a request.
    /// </summary>
    public abstract class SetRequestDocumentAction<TDocument> : DocumentAction<SetRequestDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(SetRequestDocumentCommand args, TDocument document)
        {
            // Only an info projection of the request is stored, not the request itself.
            document.Request = args.Request.ToInfo();
        }

        protected override void Validate(SetRequestDocumentCommand args, TDocument document)
        {
            if (args.Request == null)
                throw new ValidationException();

            // A completed request cannot be linked.
            if (args.Request.State == DocumentState.Completed)
                throw new ValidationException();
        }
    }

    public sealed class SetRequestDocumentAction : SetRequestDocumentAction<Document>
    {
    }
}
