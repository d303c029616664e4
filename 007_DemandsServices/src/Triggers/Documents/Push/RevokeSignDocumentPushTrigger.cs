/*
 * On a signature revoke, maps each revoked delegation to its signer scope and flattens the results
 * into one receiver list.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevokeSignDocumentPushTrigger : DocumentPushTrigger<RevokeSignDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<RevokeSignDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(RevokeSignDocumentCommand args)
        {
            // Nothing is deduplicated, so a signer of two revoked delegations appears twice. No
            // revoked delegations gives an empty list.
            return args.RevokedDelegations.Select(DocumentMembership.GetApprovementDelegationSignerScope).SelectMany(x => x).ToList();
        }
    }
}
