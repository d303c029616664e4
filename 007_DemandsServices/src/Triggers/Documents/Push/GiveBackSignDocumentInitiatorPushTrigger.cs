/*
 * Sends a push on GiveBackSignDocumentAction only to the profile that acted in the command, and
 * creates no profile history items.
 */
using Demands.Core.Model;
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class GiveBackSignDocumentInitiatorPushTrigger : DocumentPushTrigger<GiveBackSignDocumentCommand>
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
            builder.Add<GiveBackSignDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(GiveBackSignDocumentCommand args)
        {
            // This is a one-element list. If args.Profile is null, the list holds a single null
            // entry.
            return new List<Profile>() { args.Profile };
        }

        protected override List<ProfileHistoryItem> CreateHistoryItems(GiveBackSignDocumentCommand args)
        {
            // Returns an empty list for every command, so this trigger contributes no history
            // items.
            return new List<ProfileHistoryItem>();
        }
    }
}
