/*
 * Pushes to the sender of an acquaintance slot, and to the profile acting in the command, when an
 * AcquaintanceWithDocumentAction runs.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class AcquaintanceWithDocumentPushTrigger : DocumentPushTrigger<AcquaintanceWithDocumentCommand>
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
            builder.Add<AcquaintanceWithDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(AcquaintanceWithDocumentCommand args)
        {
            var list = DocumentMembership.GetAcquiantanceSlotSenderScope(args.Slot);
            // The acting profile is appended without a duplicate check, so if it is already in the
            // sender scope it appears twice.
            list.Add(args.Profile);
            return list;
        }
    }
}
