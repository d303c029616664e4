/*
 * Handles EditDocumentAction for documents past Draft: it pushes to the editor scope and keeps the
 * base history items. For drafts it sends nothing and records no history, and
 * EditDocumentAuthorPushTrigger covers the Draft case.
 */
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class EditDemandEditorPushTrigger : DocumentPushTrigger<EditDocumentCommand>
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
            // This Draft check mirrors the inverse one in EditDocumentAuthorPushTrigger, so each
            // edit reaches exactly one of the two receiver sets.
            if (args.Document.State == DocumentState.Draft)
            {
                return new List<Profile>();
            }
            return DocumentMembership.GetDocumentEditorScope(args.Document);
        }

        protected override List<ProfileHistoryItem> CreateHistoryItems(EditDocumentCommand args)
        {
            // Uses the same Draft test as the receiver list, so drafts get no history items from
            // this trigger.
            if (args.Document.State == DocumentState.Draft)
            {
                return new List<ProfileHistoryItem>();
            }
            return base.CreateHistoryItems(args);
        }
    }
}
