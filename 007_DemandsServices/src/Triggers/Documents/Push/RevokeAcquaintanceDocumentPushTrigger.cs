/*
 * When acquaintance slots are revoked, gathers owner and sender scopes across every revoked slot
 * and merges them into one receiver list for the revoke action.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevokeAcquaintanceDocumentPushTrigger : DocumentPushTrigger<RevokeAcquaintanceDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<RevokeAcquaintanceDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(RevokeAcquaintanceDocumentCommand args)
        {
            // Union already drops repeats by default equality, so a profile that is both owner and
            // sender of the slots yields one entry. An empty RevokedSlots gives an empty list.
            return args.RevokedSlots.SelectMany(DocumentMembership.GetAcquiantanceSlotOwnerScope)
                .Union(args.RevokedSlots.SelectMany(DocumentMembership.GetAcquiantanceSlotSenderScope)).Distinct().ToList();
        }
    }
}
