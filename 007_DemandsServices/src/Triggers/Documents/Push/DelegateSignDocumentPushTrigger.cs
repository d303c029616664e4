/*
 * Notifies the signers of a new approvement delegation, and every profile holding the acting
 * profile's appointment, when a DelegateSignDocumentAction runs. It uses a fixed title and
 * external services.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class DelegateSignDocumentPushTrigger : DocumentPushTrigger<DelegateSignDocumentCommand>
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
            builder.Add<DelegateSignDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(DelegateSignDocumentCommand args)
        {
            // The signer scope of NewDelegation comes first, then the profiles with
            // args.Profile.Appointment are appended. The two lists are not deduplicated, and a
            // null Profile throws at the Appointment access.
            var list = DocumentMembership.GetApprovementDelegationSignerScope(args.NewDelegation);
            list.AddRange(DocumentMembership.GetProfilesWith(args.Profile.Appointment));

            return list;
        }
    }
}
