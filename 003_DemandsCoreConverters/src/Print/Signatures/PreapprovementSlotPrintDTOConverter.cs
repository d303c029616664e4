using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Print.Signatures
{
    /// <summary>
    /// The printed state of a preapprovement slot, with the owner's gender endings; empty while the
    /// slot waits.
    /// </summary>
    public class PreapprovementSlotPrintDTOConverter : SignatureSlotPrintDTOConverter<PreapprovementSlot>
    {
        protected override string GetStateTemplate(PreapprovementSlot slot)
        {
            return slot.PreapprovementState switch
            {
                PreapprovementState.Approved => "согласовал[ending]",
                PreapprovementState.Rejected => "отклонил[ending]",
                _ => string.Empty
            };
        }
    }
}
