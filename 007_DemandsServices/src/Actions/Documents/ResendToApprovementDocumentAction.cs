/*
 * Sends a document back into approvement. Outside the Draft state it first clears earlier
 * approvement decisions and implementation work in progress, then hands over to the shared send
 * logic in base.Execute. Validation is delegated entirely to the action the document type maps to
 * SendToApprovementDocumentCommand, which runs on a command copied from this one.
 */
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Actions.Documents
{
    public class ResendToApprovementDocumentAction : SendToApprovementBaseDocumentAction<ResendToApprovementDocumentCommand>
    {
        protected override void Execute(ResendToApprovementDocumentCommand args)
        {
            var document = args.Document;

            if (document.State != DocumentState.Draft)
            {
                // сбрасываем всех запустивших утверждение
                document.Approvement
                    .Where(x => x.ApprovementState == ApprovementState.Approved || x.ApprovementState == ApprovementState.Rejected)
                    .ForEach(x => x.Reset());

                // сбрасываем исполнителей с заданием в работе
                document.Implementation.Where(x => x.ImplementationState == ImplementationState.Working)
                                       .ForEach(x => x.Reset(false));
            }

            // The resets run first, so the base send logic starts from cleared approvement and
            // implementation slots.
            base.Execute(args);
        }

        /// <summary>
        /// Sealed and empty: every check happens in ValidateAsync.
        /// </summary>
        protected sealed override void Validate(ResendToApprovementDocumentCommand args) { }

        protected sealed override async Task ValidateAsync(ResendToApprovementDocumentCommand args)
        {
            // The action is taken from the document type's own map, so resending is checked by the
            // same send rules that apply to that type.
            var action = args.Document.Type.CommandTypeActionMap[typeof(SendToApprovementDocumentCommand)];
            var command = new SendToApprovementDocumentCommand
            {
                Id = args.Id,
                Document = args.Document,
                Profile = args.Profile,
                CommandDelegation = args.CommandDelegation
            };

            await action.ValidateAsync(command);
        }
    }
}
