/*
 * Notifies the responsible scope of each started verification slot that a document arrived for
 * checking, also through external services. History is recorded under the start-verification type
 * with self excluded.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Triggers.Documents.Push;

public class StartVerificationDocumentPushTrigger: DocumentPushTrigger<IStartVerificationCommand>
{
    protected override string NotificationTitle => "Поступил документ на проверку";

    protected override bool NotifyViaExternalServices => true;

    protected override bool ExceptSelfHistoryItem => true;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<StartVerificationDocumentTrigger>();
    }

    protected override List<Profile> GetReceiversProfiles(IStartVerificationCommand args)
    {
        // SelectMany with the scope method group flattens every slot's responsibles into one list;
        // duplicates across slots are kept.
        return args
            .StartedVerificationSlots
            .SelectMany(DocumentMembership.GetVerificationSlotResponsibleScope)
            .ToList();
    }

    protected override string GetProfileHistoryItemType(IStartVerificationCommand args)
    {
        return ProfileHistoryItemType.StartVerificationCommand;
    }
}
