/*
 * Collects the members of every revoked empowerment slot in a coordination revoke and removes
 * repeats; Subscribe registers no action with the builder.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevokeCoordinationDocumentPushTrigger : DocumentPushTrigger<RevokeCoordinationDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
        }

        protected override List<Profile> GetReceiversProfiles(RevokeCoordinationDocumentCommand args)
        {
            // With two revoked slots sharing a member, Distinct leaves that member once.
            return args.RevokedSlots.SelectMany(DocumentMembership.GetEmpowermentSlotMemberScope).Distinct().ToList();
        }
    }
}
