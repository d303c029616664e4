/*
 * On GiveBackSignDocumentAction, notifies the responsibles of the command's approvement slot, with
 * a fixed title and external delivery. The initiator trigger handles the acting profile
 * separately.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class GiveBackSignDocumentResponsiblePushTrigger : DocumentPushTrigger<GiveBackSignDocumentCommand>
    {
        /// <summary>
        /// This constant title is shared by every receiver. The initiator trigger for the same
        /// action overrides no title.
        /// </summary>
        protected override string NotificationTitle
        {
            get
            {
                return "Вам вернули делегированный документ";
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
            builder.Add<GiveBackSignDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(GiveBackSignDocumentCommand args)
        {
            // Only the command's Slot is used, so responsibles of other approvement slots are not
            // notified.
            return DocumentMembership.GetApprovementSlotResponsibleScope(args.Slot);
        }
    }
}
