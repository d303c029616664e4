/*
 * Sending a document for approvement sets its state to OnApprovement, then asks the shared
 * document number provider to set a security number dated today if it can, the same step that
 * saving performs.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services.Extensions;

namespace Demands.Services.Actions.Documents
{
    public abstract class SendToApprovementBaseDocumentAction<TCommand> : DocumentAction<TCommand>
        where TCommand : SendToApprovementBaseDocumentCommand, new()
    {
        protected DocumentNumberProvider DemandNumberProvider => Core.Service<DocumentNumberProvider>.GetInstance();

        protected override void Execute(TCommand args)
        {
            args.Document.State = DocumentState.OnApprovement;
            DemandNumberProvider.SetSecurityNumberIfPossible(args.Document, Common.SystemTime.Today);
        }
    }
}
