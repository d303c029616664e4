/*
 * Lets the author, or a supervisor of the author's appointment, change how an inbox or published
 * document's acquaintance is distributed. The caller also needs the matching profile permission.
 * Validate limits this by the size of the acquaintance list, and ExecuteAsync stores the new
 * distribution after the base work.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{

    public class EditAcquaintanceDistributionAction : DocumentAction<EditAcquaintanceDistributionCommand>
    {
        protected override bool CanExecute(Document document, Core.Model.Profiles.Profile profile,
            IProfileContext context)
        {
            bool IsDocumentAuthorOrSupervisor()
            {
                // Ids are compared, so any appointment of the author's employee or any supervisor
                // of the author's appointment passes, even if it is a different object instance.
                return document.AuthorProfile.Appointment.GetSupervisors().Union(document.AuthorProfile.Employee.Appointments).Select(x => x.Id).ToHashSet().Contains(profile.Appointment.Id);
            }
            return document.State.In(DocumentState.Inbox, DocumentState.Published)
                   && context.HasPermission(ProfilePermission.ChangingDocumentsAcquaintanceDistribution)
                   && IsDocumentAuthorOrSupervisor();
        }

        protected override async Task ExecuteAsync(EditAcquaintanceDistributionCommand args)
        {
            // The base action runs before the document is changed.
            await base.ExecuteAsync(args);
            args.Document.AcquaintanceDistribution = args.AcquaintanceDistribution;
        }

        protected override void Validate(EditAcquaintanceDistributionCommand args)
        {
            base.Validate(args);
            // The check counts existing acquaintance slots: 1199 passes and 1200 or more is
            // rejected.
            if (args.Document.Acquaintance.Count >= 1200)
            {
                throw new Services.Exceptions.ValidationException();
            }
        }

        protected override void FillBlank(EditAcquaintanceDistributionCommand command)
        {
            // The form starts from the document's current distribution.
            command.AcquaintanceDistribution = command.Document.AcquaintanceDistribution;
        }
    }
}
