/*
 * Declares a document action whose FillBlank fills an implementation slot from a set-responsibles
 * command.
 */
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents;

public interface ISetResponsiblesDocumentAction : IDocumentAction, IDocumentActionOrTrigger
{
    void FillBlank(SetResponsiblesDocumentCommand command, ImplementationSlot slot);
}
