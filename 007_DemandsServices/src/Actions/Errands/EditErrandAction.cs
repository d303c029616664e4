/*
 * Edits an errand. CanExecute needs control permissions: in Draft only the author employee may
 * edit, and in the four listed states either the corrector or the author appointment may. Edit
 * copies the title, text, attachments and deadline from the command and then rebuilds the
 * implementation from its implementors. FillBlank fills the command from the current document.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Errands
{
    public class EditErrandAction : EditDocumentAction
    {
        protected override bool CanExecute(Document document, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.HasControlPermissions))
                return false;
            switch (document.State)
            {
                case DocumentState.Draft:
                    // Draft compares the Employee, while the later states compare the Appointment.
                    return document.AuthorProfile.Employee == profile.Employee;
                // Registration/Active/Implementation/Signing/Completing/Completed are aliases of these
                // four states (DocumentState); one label each, as equal labels do not compile.
                case DocumentState.Approving:
                case DocumentState.Approved:
                case DocumentState.Implementing:
                case DocumentState.Implemented:
                    // Once the document is corrected, only the corrector may edit; the author
                    // appointment no longer can.
                    return document.IsCorrected() ? document.IsCorrectedBy(profile) : document.AuthorProfile.Appointment == profile.Appointment;
                default:
                    return false;
            }
        }

        protected override async Task Edit(Document document, EditDocumentCommand args)
        {
            document.Title = args.Title;
            // The text is kept only with more than one implementor. With one implementor it is
            // cleared, even if the command holds text.
            document.Text = args.Implementors.Count > 1 ? args.Text : string.Empty;

            await EditAttachments(document, args.Attachments);
            // Date drops the time part, and a null deadline stays null.
            document.Deadline = args.Deadline?.Date;
            EditImplementation(document, args);
        }

        protected override void EditImplementation(Document document, EditBaseDocumentCommand args)
        {
            // All implementation is removed and rebuilt, so an implementor missing from the
            // command disappears.
            document.RemoveImplementation();
            args.Implementors.ForEach(implementor =>
            {
                document.AddImplementationSlotIgnoringPurpose(implementor); 
            });
            var owner = document.AuthorProfile.Appointment;

            // Distinct tasks, null ones excluded, each get at most one author control seat; the
            // HasControlSeat check skips tasks already controlled, and return only leaves the
            // lambda for that task.
            document.Implementation.Select(x => x.Task)
                .Where(x => x != null)
                .Distinct()
                .ForEach(x =>
                {
                    if (document.HasControlSeat(owner, x))
                        return;
                    document.AddImplementationControlSeat(owner, x);
                });
        }

        protected override void FillBlank(EditDocumentCommand command, Document document)
        {
            command.Title = document.Title;
            command.Text = document.Text;
            command.Attachments = document.Attachments;
            command.Deadline = document.Deadline;
            command.Implementors = document.Implementation.Select(x => x.ToDocumentImplementor()).ToList();
        }
    }
}
