using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Print.Signatures
{
    /// <summary>
    /// The printed state of an acquaintance slot, with the owner's gender endings; empty while the
    /// slot waits.
    /// </summary>
    public class AcquaintanceSlotPrintDTOConverter : SignatureSlotPrintDTOConverter<AcquaintanceSlot>
    {
        protected override string GetStateTemplate(AcquaintanceSlot slot)
        {
            return slot.AcquaintanceState switch
            {
                AcquaintanceState.Acquainted => "ознакомил[ending2]",
                _ => string.Empty
            };
        }
    }
}
