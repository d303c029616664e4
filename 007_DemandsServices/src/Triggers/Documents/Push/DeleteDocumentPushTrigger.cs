/*
 * Pushes to the document's control scope when a DeleteDocumentAction runs, and overrides nothing
 * else.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class DeleteDocumentPushTrigger : DocumentPushTrigger<DeleteDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<DeleteDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(DeleteDocumentCommand args)
        {
            // The scope is read from args.Document, which is still reached through the command
            // after the delete action.
            return DocumentMembership.GetDocumentControlScope(args.Document);
        }
    }
}
