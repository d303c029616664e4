/*
 * For a send-to-coordination command, notifies the owners of the newly added empowerment slot plus
 * the command's own profile. It sets a fixed title, external delivery and ExceptSelfPush false.
 * Subscribe registers no action.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Triggers.Documents.Push
{
    public class SendToCoordinationDocumentPushTrigger : DocumentPushTrigger<SendToCoordinationDocumentCommand>
    {
        protected override string NotificationTitle => "Поступил документ на регистрацию";
        protected override bool NotifyViaExternalServices => true;
        protected override bool ExceptSelfPush => false;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
        }

        protected override List<Profile> GetReceiversProfiles(SendToCoordinationDocumentCommand args)
        {
            var profiles = new List<Profile>();
            var slotOwners = DocumentMembership.GetEmpowermentSlotOwnerScope(args.NewSlot);
            profiles.AddRange(slotOwners);
            // args.Profile is appended after the owners without a duplicate check, so it appears
            // twice if it is also an owner.
            profiles.Add(args.Profile);
            return profiles;
        }
    }
}
