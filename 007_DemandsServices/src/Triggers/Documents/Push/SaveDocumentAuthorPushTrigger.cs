/*
 * Sends a save notification to the document's author scope with ExceptSelfPush set to false;
 * Subscribe registers no action.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Triggers.Documents.Push
{
    public class SaveDocumentAuthorPushTrigger : DocumentPushTrigger<SaveDocumentCommand>
    {
        protected override bool ExceptSelfPush => false;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
        }

        protected override List<Profile> GetReceiversProfiles(SaveDocumentCommand args)
        {
            // This trigger shares SaveDocumentCommand with the implementation-slot save trigger
            // but targets only the author.
            return DocumentMembership.GetDocumentAuthorScope(args.Document);
        }
    }
}
