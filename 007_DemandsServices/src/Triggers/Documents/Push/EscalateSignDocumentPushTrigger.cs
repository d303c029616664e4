/*
 * On EscalateSignDocumentAction, notifies the new delegation's signers and every profile with the
 * acting profile's appointment. It uses the same fixed title as DelegateSignDocumentPushTrigger,
 * plus external delivery.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class EscalateSignDocumentPushTrigger : DocumentPushTrigger<EscalateSignDocumentCommand>
    {
        protected override string NotificationTitle
        {
            get
            {
                return "Поступил документ на подпись";
            }
        }

        protected override bool NotifyViaExternalServices
        {
            get
            {
                return true;
            }
        }

        protected override bool ExceptSelfPush
        {
            get
            {
                return false;
            }
        }

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<EscalateSignDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(EscalateSignDocumentCommand args)
        {
            // The signer scope comes first and the appointment holders are appended without
            // deduplication. A null args.Profile throws at the Appointment access. This logic
            // matches DelegateSignDocumentPushTrigger, so check one when changing the other.
            var list = DocumentMembership.GetApprovementDelegationSignerScope(args.NewDelegation);
            list.AddRange(DocumentMembership.GetProfilesWith(args.Profile.Appointment));

            return list;
        }
    }
}
