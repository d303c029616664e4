/*
 * Notifies an implementation slot's members and the controllers of that slot's task when a
 * BackToWorkDocumentAction runs, with ExceptSelfPush set to false.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;

namespace Demands.Services.Triggers.Documents.Push
{
    public class BackToWorkDocumentPushTrigger : DocumentPushTrigger<BackToWorkDocumentCommand>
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
            builder.Add<BackToWorkDocumentAction>();
        }

        protected override List<Profile> GetReceiversProfiles(BackToWorkDocumentCommand args)
        {
            // Keeps only the control entries whose ImplementationTask is the slot's Task, then
            // flattens their control scopes into one list.
            var control = args.Document
                .ImplementationControl
                .Where(x => x.ImplementationTask == args.Slot.Task)
                .SelectMany(x => DocumentMembership.GetImplementationControlScope(x))
                .ToList();

            // Union already drops duplicates and keeps the members first. For example, members {A,
            // B} and control {B, C} give {A, B, C}.
            return DocumentMembership.GetImplementationSlotMemberScope(args.Slot).Union(control).Distinct().ToList();
        }
    }
}
