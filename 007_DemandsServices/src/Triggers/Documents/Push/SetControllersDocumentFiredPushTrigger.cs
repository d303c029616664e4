/*
 * Notifies controllers removed from implementation seats, plus the command's own profile, with
 * ExceptSelfPush false. It is bound to the same set-controllers action as the assigned trigger.
 */
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class SetControllersDocumentFiredPushTrigger : DocumentPushTrigger<SetControllersDocumentCommand>
    {
        protected override bool ExceptSelfPush => false;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SetControllersDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(SetControllersDocumentCommand args)
        {
            var profiles = new List<Profile>();
            foreach (var removedSeat in args.RemovedSeats)
            {
                var scopeOwners = DocumentMembership.GetImplementationControlScope(removedSeat);
                profiles.AddRange(scopeOwners);
            }
            // The profile is added even when RemovedSeats is empty, so the result always holds at
            // least this entry.
            profiles.Add(args.Profile);
            return profiles;
        }
    }
}
