/*
 * Covers only draft edits from EditDocumentAction. The author scope gets a push while the document
 * is in Draft, any other state gives no receivers, and no history items are ever created.
 */
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class EditDocumentAuthorPushTrigger : DocumentPushTrigger<EditDocumentCommand>
    {
        protected override bool ExceptSelfPush
        {
            get
            {
                return false;
            }
        }

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<EditDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(EditDocumentCommand args)
        {
            // This is the inverse of EditDemandEditorPushTrigger's check, which handles every
            // non-Draft state.
            if (args.Document.State != DocumentState.Draft) {
                return new List<Profile>();
            }
            return DocumentMembership.GetDocumentAuthorScope(args.Document);
        }

        protected override List<ProfileHistoryItem> CreateHistoryItems(EditDocumentCommand args)
        {
            // Returns an empty list for every state, including Draft.
            return new List<ProfileHistoryItem>();
        }
    }
}
