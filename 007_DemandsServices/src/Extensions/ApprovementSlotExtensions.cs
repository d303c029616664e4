/*
 * Converts an approvement slot into a document approver that keeps the slot's order and purpose.
 */
using Demands.Core;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Extensions
{
    public static class ApprovementSlotExtensions
    {
        public static DocumentApprover? ToDocumentApprover(this ApprovementSlot? slot)
        {
            if (slot is null) return null;
            // The owner becomes an active equivalent appointment when one exists, otherwise stays
            // as is.
            return new DocumentApprover
            {
                Appointment = slot.Owner.OrActiveIfPossible(),
                Order = slot.Order,
                Purpose = slot.Purpose
            };
        }
    }
}
