/*
 * Notifies newly assigned controllers of an implementation task, but only while the task has a
 * slot in work. The title is rendered for each receiver from a template through the activity text
 * engine. The history item's profile fills the author part and the receiver's RealEmployee is the
 * addressee.
 */
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;
using Demands.Services.LanguageUtils;

namespace Demands.Services.Triggers.Documents.Push
{
    public class SetControllersDocumentAssignedPushTrigger : DocumentPushTrigger<SetControllersDocumentCommand>
    {
        /// <summary>
        /// Service.GetInstance is called on every access to this property.
        /// </summary>
        private static IActivityTextEngine TextEngine => Service<IActivityTextEngine>.GetInstance();

        protected override bool NotifyViaExternalServices => true;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<SetControllersDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(SetControllersDocumentCommand args)
        {
            var profiles = new List<Profile>();
            // Slots are looked up for the task of args.Seat, the seat the command acts on, not for
            // the new seats.
            var implementationTaskSlots = args.Document.GetImplementationTaskSlots(args.Seat.ImplementationTask);
            // If no slot for the seat's implementation task is Started (in work), the task is closed
            // and no one is notified.
            var implementationTaskSlotsIsOpen = implementationTaskSlots.Any(x => x.ImplementationState == ImplementationState.Started);
            if (!implementationTaskSlotsIsOpen)
            {
                return profiles;
            }

            // Each new seat contributes its control scope, and the list is not deduplicated across
            // seats.
            foreach (var newSeat in args.NewSeats)
            {
                var scopeOwners = DocumentMembership.GetImplementationControlScope(newSeat);
                profiles.AddRange(scopeOwners);
            }
            return profiles;
        }

        protected override string GetNotificationTitle(SetControllersDocumentCommand args, Profile receiver)
        {
            // ProcessHistoryTemplate fills in the bracketed placeholders.
            var sample = "[author] поручил[ending] вам контролировать документ";
            return TextEngine.ProcessHistoryTemplate(sample, args.HistoryItem.Profile, receiver.RealEmployee);
        }
    }
}
