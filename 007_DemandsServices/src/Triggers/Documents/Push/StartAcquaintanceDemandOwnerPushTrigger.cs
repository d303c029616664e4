/*
 * Notifies the owners of each started acquaintance slot that a document has arrived for
 * acquaintance, also through external services. The history item is recorded under a single fixed
 * type, and self is excluded from history items.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Triggers.Documents.Push;

public class StartAcquaintanceDemandOwnerPushTrigger : DocumentPushTrigger<IStartAcquiantanceCommand>
{
    protected override string NotificationTitle => "Поступил документ на ознакомление";

    protected override bool NotifyViaExternalServices => true;

    protected override bool ExceptSelfHistoryItem => true;

    /// <summary>
    /// Subscribes to StartAcquiantanceDocumentTrigger rather than an action type; the command
    /// arrives as the IStartAcquiantanceCommand interface.
    /// </summary>
    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<StartAcquiantanceDocumentTrigger>();
    }

    protected override List<Profile> GetReceiversProfiles(IStartAcquiantanceCommand args)
    {
        var receivers = new List<Profile>();
        // Owner scopes of all started slots are concatenated; an owner of several slots appears
        // once per slot.
        foreach (var acquiantanceSlot in args.StartedAcquaintanceSlots)
        {
            var receiversProfiles = DocumentMembership.GetAcquiantanceSlotOwnerScope(acquiantanceSlot);
            receivers.AddRange(receiversProfiles);
        }
        
        return receivers;
    }

    /// <summary>
    /// The type is always the name of SendToAcquaintanceDocumentCommand, whatever concrete command
    /// started acquaintance.
    /// </summary>
    protected override string GetProfileHistoryItemType(IStartAcquiantanceCommand args)
    {
        return nameof(SendToAcquaintanceDocumentCommand);
    }
}
