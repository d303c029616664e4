/*
 * When an answer is set on a document, the document's author scope receives the push. The trigger
 * is bound to the set-answer action and overrides no title or flag.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class SetAnswerDocumentPushTrigger : DocumentPushTrigger<SetAnswerDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SetAnswerDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(SetAnswerDocumentCommand args)
        {
            return DocumentMembership.GetDocumentAuthorScope(args.Document);
        }
    }
}
