/*
 * Queues a digital-signature upgrade job for the document whenever an accept action runs, provided
 * a TSP server is configured.
 */
using Demands.Core.Configurations;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Actions.Documents;
using Demands.Services.Jobs;

namespace Demands.Services.Triggers.Documents;

public class UpgradeDigitalSignatureDocumentTrigger : DocumentTrigger<AcceptDocumentCommand>
{
    private DigitalSignatureConfiguration _config;

    public UpgradeDigitalSignatureDocumentTrigger(DigitalSignatureConfiguration config)
    {
        _config = config;
    }

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<AcceptDocumentAction>();
    }

    public override bool CanExecute(IDocumentCommand args)
    {
        // A blank or whitespace TSP server setting turns the trigger off.
        return !(_config.TSPServer.IsNullOrWhiteSpace());
    }

    protected override void Execute(AcceptDocumentCommand args)
    {
        // The job gets only the document id, taken from the accepted slot.
        PendingJobs.Add(new UpgradeDigitalSignatureJob(args.Slot.Document.Id));
    }
}
