using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Print.Signatures
{
    /// <summary>
    /// The printed state of a implementation slot, with the owner's gender endings; empty while the
    /// slot waits.
    /// </summary>
    public class ImplementationSlotPrintDTOConverter : SignatureSlotPrintDTOConverter<ImplementationSlot>
    {
        protected override string GetStateTemplate(ImplementationSlot slot)
        {
            return slot.ImplementationState switch
            {
                ImplementationState.Implemented => "исполнил[ending]",
                ImplementationState.Refused => "отказал[ending] в исполнении",
                _ => string.Empty
            };
        }
    }
}
