/*
 * Decides who is told that work on a document is finished. A holder of a control seat over the
 * slot qualifies at once. Otherwise each removed delegation is looked up in the slot, and the
 * receiver must be its granter or signer. When appointments are not bound directly, the granter's
 * own delegation is used to decide this.
 */
using System;
using System.Linq;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;

namespace Demands.Services.NoteStickers.Factories
{
    public class MarkAsReadyForImplementDocumentNoteStickerFactory : NoteStickerFactory<MarkAsReadyForImplementDocumentCommand>
    {
        protected override Boolean CanCreate(NoteStickerSource<MarkAsReadyForImplementDocumentCommand> source)
        {
            if (source.Document.HasControlSeat(source.Receiver.Appointment, source.Command.Slot))
            {
                return true;
            }
            
            return source.Command.RemovedDelegations.Select(d => d.Id).Any(delegationId =>
            {
                // First throws InvalidOperationException when a checked id is missing from the
                // slot's delegations. Any stops at the first match, so later ids are not looked
                // up.
                var delegation = source.Command.Slot.Delegations.First(d => d.Id == delegationId);

                return IsReceiverGranterOrSigner(source.Receiver, delegation);
            });
        }

        private static bool IsReceiverGranterOrSigner(Profile receiver, ImplementationDelegation delegation)
        {
            var invokedDelegation = delegation.GranterDelegation;

            // Appointment ids are compared directly only when this delegation and its granter
            // delegation, if there is one, are both bound to appointments.
            if (delegation.IsAssignedToAppointment() && (invokedDelegation == null || invokedDelegation.IsAssignedToAppointment()))
            {
                return delegation.Granter.Id == receiver.Appointment.Id || delegation.Signer.Id == receiver.Appointment.Id;
            }
            
            // Otherwise the granter delegation decides: the receiver matches its granter's id, or
            // one of the receiver's holders is among its signers.
            return invokedDelegation.Granter.Id == receiver.Appointment.Id || invokedDelegation.HasAnySigner(receiver.GetHolders());
        }
        protected override String GetTextTemplate(NoteStickerSource<MarkAsReadyForImplementDocumentCommand> source)
        {
            return $"[author] сообщил[ending] о завершении работы по документу.";
        }

        protected override string GetRemark(NoteStickerSource<MarkAsReadyForImplementDocumentCommand> source)
        {
            return source.Command.Comment;
        }
    }
}
