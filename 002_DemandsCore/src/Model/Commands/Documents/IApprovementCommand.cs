/*
 * A document command that also carries one approvement slot and a comment.
 */
namespace Demands.Core.Model.Commands.Documents
{
    public interface IApprovementCommand : IDocumentCommand
    {
        Signatures.ApprovementSlot Slot { get; }

        string Comment { get; }
    }
}
