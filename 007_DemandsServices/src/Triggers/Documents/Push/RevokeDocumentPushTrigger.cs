/*
 * Builds receivers for a whole-document revoke from the control, author and author-supervisor
 * approver scopes, plus members of approvement slots still in progress. The parts go into one list
 * in that order and are deduplicated by profile Id at the end. ExceptSelfPush is set to false.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class RevokeDocumentPushTrigger : DocumentPushTrigger<RevokeDocumentCommand>
    {
        protected override bool ExceptSelfPush => false;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<RevokeDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(RevokeDocumentCommand args)
        {
            var document = args.Document;
            var profiles = new List<Profile>();

            var controlProfiles = DocumentMembership.GetDocumentControlScope(document);
            profiles.AddRange(controlProfiles);

            var authorProfiles = DocumentMembership.GetDocumentAuthorScope(document);
            profiles.AddRange(authorProfiles);

            var approversProfiles = DocumentMembership.GetDocumentAuthorSupervisorApproversScope(document);
            profiles.AddRange(approversProfiles);

            // Only slots in the Waiting or Approving state count; slots in any other state
            // contribute no members.
            var slotsInProgress = document.Approvement.Where(x => x.ApprovementState == Core.Model.Signatures.ApprovementState.Waiting || x.ApprovementState == Core.Model.Signatures.ApprovementState.Approving).ToList();
            foreach (var slot in slotsInProgress)
            {
                var members = DocumentMembership.GetApprovementSlotMemberScope(slot);
                profiles.AddRange(members);
            }

            // Deduplication is by Id, so separate Profile instances for the same person collapse.
            // For example, an author who is also a controller appears once, at the control-scope
            // position, because DistinctBy keeps the first occurrence.
            return profiles.DistinctBy(x => x.Id).ToList();
        }
    }
}
