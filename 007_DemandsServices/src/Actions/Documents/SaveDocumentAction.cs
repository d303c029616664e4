/*
 * Saving a document moves it to the NewVersion state and asks the number provider to set a
 * security number for today if it can. SaveBaseDocumentAction routes the framework's validation
 * hooks, which take the command first, to overridable hooks that take the document first. The
 * async form of those hooks calls the sync one by default. SaveDocumentAction<TDocument> first
 * clears slot progress when the document is no longer a draft, then runs the base step.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using System.Linq;
using System.Threading.Tasks;

namespace Demands.Services.Actions.Documents
{
    public abstract class SaveBaseDocumentAction<TCommand, TDocument> : DocumentAction<TCommand, TDocument>
        where TCommand : SaveBaseDocumentCommand, new()
        where TDocument : Document
    {
        protected DocumentNumberProvider DemandNumberProvider => Core.Service<DocumentNumberProvider>.GetInstance();

        protected override void Execute(TCommand args, TDocument document)
        {
            document.State = DocumentState.NewVersion;
            DemandNumberProvider.SetSecurityNumberIfPossible(document, SystemTime.Today);
        }

        protected override void Validate(TCommand args, TDocument document)
        {
            Validate(document, args);
        }

        protected override async Task ValidateAsync(TCommand args, TDocument document)
        {
            await ValidateAsync(document, args);
        }

        protected virtual void Validate(TDocument document, TCommand args)
        {
        }

        protected virtual Task ValidateAsync(TDocument document, TCommand args)
        {
            Validate(document, args);
            return Task.CompletedTask;
        }
    }

    public sealed class SaveDocumentAction : SaveBaseDocumentAction<SaveDocumentCommand, Document>
    {

    }

    public abstract class SaveDocumentAction<TDocument> : SaveBaseDocumentAction<SaveDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(SaveDocumentCommand args, TDocument document)
        {
            // Only documents past Draft have their slot progress cleared, so saving a draft keeps
            // every slot state as it was.
            if (document.State != DocumentState.Draft)
            {
                ApplyReset(document);
            }
            base.Execute(args, document);
        }

        protected virtual void ApplyReset(TDocument document)
        {
            // Approvement slots that are started or already approved are reset, so a saved new
            // version has to be approved again.
            document.Approvement.Where(x => x.ApprovementState == ApprovementState.Started || x.ApprovementState == ApprovementState.Approved)
                .ForEach(x => x.Reset());
            // Implementation slots are reset with notStarted set to false, unlike approvement
            // slots, which call Reset with no argument.
            document.Implementation.Where(x => x.ImplementationState == ImplementationState.Started)
                .ForEach(x => x.Reset(notStarted: false));
        }

        /// <summary>
        /// Sealed, so subclasses change validation only through the document-first hook inherited
        /// from the base.
        /// </summary>
        protected sealed override void Validate(SaveDocumentCommand args, TDocument document)
        {
            Validate(document, args);
        }

        protected sealed override Task ValidateAsync(SaveDocumentCommand args, TDocument document)
        {
            Validate(args);
            return Task.CompletedTask;
        }
    }
}
