/*
 * Pushes to the document's author scope when a CreateDocumentAction runs, with ExceptSelfPush set
 * to false.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class CreateDocumentAuthorPushTrigger : DocumentPushTrigger<CreateDocumentCommand>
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
            builder.Add<CreateDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(CreateDocumentCommand args)
        {
            // This is the same author scope that AcceptDocumentAuthorPushTrigger and
            // EditDocumentAuthorPushTrigger use, here taken from the command's document.
            return DocumentMembership.GetDocumentAuthorScope(args.Document);
        }
    }
}
