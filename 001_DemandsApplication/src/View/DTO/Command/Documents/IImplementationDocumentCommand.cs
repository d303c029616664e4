/*
 * Shapes a document command with an optional task id and a settable implementation slot.
 */
using Demands.Application.View.DTO.Signatures;

namespace Demands.Application.View.DTO.Command.Documents;

public interface IImplementationDocumentCommand
{
    public Guid? TaskId { get; }

    public ImplementationSlotViewDTO Slot { get; set; }
}
