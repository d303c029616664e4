/*
 * Notifies listeners of each started acquaintance slot, leaving out that slot's owners, and
 * creates no profile history items. Self push is not excluded.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Triggers.Documents.Push;

public class StartAcquaintanceDocumentListenerPushTrigger : DocumentPushTrigger<IStartAcquiantanceCommand>
{
    protected override bool ExceptSelfPush => false;

    public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
    {
        builder.Add<StartAcquiantanceDocumentTrigger>();
    }

    protected override List<Profile> GetReceiversProfiles(IStartAcquiantanceCommand args)
    {
        var receivers = new List<Profile>();
        foreach (var acquiantanceSlot in args.StartedAcquaintanceSlots)
        {
            // ExceptBy on Id drops listeners who are also owners of the same slot, since the owner
            // trigger already pushes to them; the comparison is per slot, not across slots.
            var receiversProfiles = DocumentMembership
                .GetAcquiantanceSlotListenerScope(acquiantanceSlot)
                .ExceptBy(DocumentMembership.GetAcquiantanceSlotOwnerScope(acquiantanceSlot), x => x.Id);
            receivers.AddRange(receiversProfiles);
        }

        return receivers;
    }

    /// <summary>
    /// Returns an empty list, so this trigger writes no profile history.
    /// </summary>
    protected override List<ProfileHistoryItem> CreateHistoryItems(IStartAcquiantanceCommand args)
    {
        return new List<ProfileHistoryItem>();
    }
}
