using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public sealed class RefuseToApproveDocumentAction : RefuseToApproveDocumentAction<Document>
    {
    }

    /// <summary>
    /// Lets an approver refuse to consider the document. Unlike a rejection, the document stays on
    /// approval: the refused slot counts as finished, so the approval goes on, and the
    /// implementation slots under it are refused when implementation starts.
    /// </summary>
    public abstract class RefuseToApproveDocumentAction<TDocument>
        : DocumentAction<RefuseToApproveDocumentCommand, TDocument> where TDocument : Document
    {
        protected override void Execute(RefuseToApproveDocumentCommand args, TDocument document)
        {
            // The reason goes into the signature, as for a rejection.
            args.Slot.Signature = args.Profile.GetSignature(args.Comment);
            args.Slot.ApprovementState = ApprovementState.Refused;
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.HasApproverPermissions))
                return false;

            if (document.State != DocumentState.Agreement)
                return false;

            return GetSlots(document, profile).Any();
        }

        protected override void Validate(RefuseToApproveDocumentCommand args, TDocument document)
        {
            if (args.Slot == null)
                throw new ValidationException();

            // A refusal needs a reason for the author.
            if (args.Comment.IsNullOrWhiteSpace())
                throw new ValidationException("Укажите причину отказа");

            if (!GetSlots(document, args.Profile).Contains(args.Slot))
                throw new ValidationException();
        }

        protected override void FillBlank(RefuseToApproveDocumentCommand command, TDocument document)
        {
            command.Slot = GetSlots(document, command.Profile).FirstOrDefault();
        }

        protected virtual IEnumerable<ApprovementSlot> GetSlots(TDocument document, Profile profile)
        {
            return document.StartedApprovement()
                .Where(x => ReferenceEquals(x.GetApprover(), profile.Appointment));
        }
    }
}
