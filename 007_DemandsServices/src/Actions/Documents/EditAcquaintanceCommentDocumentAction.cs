/*
 * Lets someone who has acquainted with a non-deleted, non-project document edit the comment on
 * their acquaintance signature. GetSlots finds the caller's acquainted slots, and both CanExecute
 * and FillBlank go through it.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    public class EditAcquaintanceCommentDocumentAction : DocumentAction<EditAcquaintanceCommentDocumentCommand>
    {
        protected override void Execute(EditAcquaintanceCommentDocumentCommand args)
        {
            // The comment is overwritten on the signature of the slot that FillBlank chose.
            args.Slot.Signature.Comment = args.Comment;
        }

        /// <summary>
        /// Only published, non-deleted documents where the profile has acquainted, so its slot has
        /// the signature whose comment is edited.
        /// </summary>
        protected override bool CanExecute(Document document, Profile profile, IProfileContext context)
        {
            if (document.State.In(DocumentState.Deleted, DocumentState.Project))
            {
                return false;
            }

            return GetSlots(document, profile).Any();
        }

        protected override void FillBlank(EditAcquaintanceCommentDocumentCommand command)
        {
            // First() throws when the profile has no acquainted slot; CanExecute returns false in
            // that case. When there are several slots, only the first one is edited.
            command.Slot = GetSlots(command.Document, command.Profile).First();
            command.Comment = command.Slot.Signature.Comment;
        }

        private IEnumerable<AcquaintanceSlot> GetSlots(Document document, Profile profile)
        {
            // Slots are matched by the owner's appointment, so acquaintance under another
            // appointment of the same employee is not found.
            return document.Acquaintance
                .Where(x => x.AcquaintanceState == AcquaintanceState.Acquainted)
                .Where(x => x.Owner == profile.Appointment);
        }
    }
}
