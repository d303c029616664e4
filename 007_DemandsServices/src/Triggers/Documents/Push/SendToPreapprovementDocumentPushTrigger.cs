/*
 * Notifies the owners of each preapprovement slot the command adds, plus the command's own
 * profile, under a fixed title with external delivery and ExceptSelfPush false. The list is built
 * by appending slot by slot and then the profile.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class SendToPreapprovementDocumentPushTrigger : DocumentPushTrigger<SendToPreapprovementDocumentCommand>
    {
        protected override string NotificationTitle => "Поступил документ на предварительное согласование";
        protected override bool NotifyViaExternalServices => true;
        protected override bool ExceptSelfPush => false;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SendToPreapprovementDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(SendToPreapprovementDocumentCommand args)
        {
            var profiles = new List<Profile>();
            // An empty AddedPreapprovementSlots still yields a one-entry list holding
            // args.Profile. An owner shared by several slots is added once per slot.
            foreach (var item in args.AddedPreapprovementSlots)
            {
                var slotRespoensibles = DocumentMembership.GetPreapprovementSlotOwnerScope(item);
                profiles.AddRange(slotRespoensibles);
            }
            profiles.Add(args.Profile);
            return profiles;
        }
    }
}
