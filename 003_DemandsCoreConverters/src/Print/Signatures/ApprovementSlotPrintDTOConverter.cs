using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Print.Signatures
{
    /// <summary>
    /// The printed state of an approvement slot, with the owner's gender endings; empty while the
    /// slot waits.
    /// </summary>
    public class ApprovementSlotPrintDTOConverter : SignatureSlotPrintDTOConverter<ApprovementSlot>
    {
        protected override string GetStateTemplate(ApprovementSlot slot)
        {
            return slot.ApprovementState switch
            {
                ApprovementState.Approved => "согласовал[ending]",
                ApprovementState.Rejected => "отклонил[ending]",
                ApprovementState.Refused => "отказал[ending] в согласовании",
                _ => string.Empty
            };
        }
    }
}
