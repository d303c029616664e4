/*
 * Notifies the document's control scope, also through external services, when an
 * AcceptDocumentAction runs. It shares that action with the author and responsible triggers but
 * sends a fixed title.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class AcceptDocumentControlPushTrigger : DocumentPushTrigger<AcceptDocumentCommand>
    {
        /// <summary>
        /// This title is constant and identical for every receiver, unlike the author trigger,
        /// which builds its title per receiver from a note sticker.
        /// </summary>
        protected override string NotificationTitle
        {
            get
            {
                return "Документ принят в работу";
            }
        }

        protected override bool NotifyViaExternalServices
        {
            get
            {
                return true;
            }
        }

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<AcceptDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(AcceptDocumentCommand args)
        {
            return DocumentMembership.GetDocumentControlScope(args.Document);
        }
    }
}
