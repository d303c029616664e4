/*
 * Sends a push to the people attached to a deadline postponement when an
 * AcceptDeadlinePostponementDocumentAction runs. The postponement is taken from the command's
 * implementation delegation or, if that is absent, from its implementation slot.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Triggers.Documents.Push
{
    public class AcceptDeadlinePostponementDocumentPushTrigger : DocumentPushTrigger<AcceptDeadlinePostponementDocumentCommand>
    {
        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<Actions.Documents.AcceptDeadlinePostponementDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(AcceptDeadlinePostponementDocumentCommand args)
        {
            // The delegation wins when both are set. If neither exists, null is passed to
            // GetDeadlinePostponementScope.
            var deadlinePostponement = args.ImplementationDelegation?.DeadlinePostponement ?? args.ImplementationSlot?.DeadlinePostponement;
            return DocumentMembership.GetDeadlinePostponementScope(deadlinePostponement);
        }
    }
}
