/*
 * Sends a document to acquaintance and, in the same request, can make the user their own
 * implementor, appoint responsibles and mark the document implemented. FillDraft pre-builds each
 * optional sub-command for the form, each only when the profile's permissions, available actions
 * and delegation allow it. ExecuteAsync then runs the acquaintance command, the self-implementor
 * command, responsibles and implementation in that order. It passes the new implementation slot
 * from the self-implementor step to the later two.
 */
using Demands.Core.Model.Profiles;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using System.ComponentModel.DataAnnotations;

namespace Demands.Application.View.CommandHandlers
{

    public class SendToAcquaintanceDocumentCommandViewHandler : DocumentCommandViewHandler<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDocumentCommandViewDTO>
    {
        /// <summary>
        /// Holds the configured suggested comment texts that are offered to top managers.
        /// </summary>
        private readonly DemandsConfiguration config;

        public SendToAcquaintanceDocumentCommandViewHandler(IUserService userService, IDocumentService documentService, DemandsConfiguration config) : base(userService, documentService)
        {
            this.config = config;
        }

        protected override void FillDraft(SendToAcquaintanceDocumentCommandViewDTO draft, SendToAcquaintanceDocumentCommand command)
        {
            draft.SetOneselfImplementorCommand = GetSetOneselfImplementor(command);
            draft.SetResponsiblesCommand = GetSetResponsibles(command);
            draft.ImplementCommand = GetImplement(command);
            draft.SuggestedComments = GetSuggestedComments(command);
        }

        protected override bool CanExecute(Document document, Core.Model.Profiles.Profile profile)
        {
            // The action is offered only while the document has fewer than 1200 acquaintance
            // entries; for example, 1199 passes and 1200 hides it.
            return document.Acquaintance.Count < 1200 && base.CanExecute(document, profile);
        }

        protected override async Task ExecuteAsync(SendToAcquaintanceDocumentCommandViewDTO viewDTO, Document document, CancellationToken ct)
        {
            var command = viewDTO.FromViewDTO<SendToAcquaintanceDocumentCommand>(document);

            if (viewDTO.SetResponsiblesCommand != null)
            {
                // Appointments picked as responsibles are dropped from the acquaintance list, so
                // nobody is both acquainted and made responsible in one send.
                command.AcquaintanceAppointments =
                   (from appointment in command.AcquaintanceAppointments
                    where viewDTO.SetResponsiblesCommand.Responsibles.All(r => r.Appointment.Id != appointment.Id)
                    select appointment).ToList();
            }

            // The action works out which of the remaining appointments actually need acquainting;
            // the cast throws if the action for this command does not implement
            // ISendToAcquaintanceDocumentAction.
            var acquaintanceAppointments = ((ISendToAcquaintanceDocumentAction)DocumentService.GetActionFor<SendToAcquaintanceDocumentCommand>(document, command.Profile)).GetAppointmentsToAcquaint(command);

            // The acquaintance command runs only if there is someone new and the total stays under
            // 1250. With 1100 existing entries, 100 new gives 1200 and runs; 200 new gives 1300
            // and is skipped without error, while the later steps still run.
            if (acquaintanceAppointments.Any() && document.Acquaintance.Count + acquaintanceAppointments.Count < 1250)
            {
                await DocumentService.ExecuteCommand(command);
            }

            if (viewDTO.SetOneselfImplementorCommand != null)
            {
                // This runs before the responsibles and implementation steps because both need the
                // implementation slot it creates.
                var setOneselfImplementorCommand = viewDTO.SetOneselfImplementorCommand.FromViewDTO<SetOneselfImplementorDocumentCommand>(document);
                await DocumentService.ExecuteCommand(setOneselfImplementorCommand);

                if (viewDTO.SetResponsiblesCommand != null)
                {
                    viewDTO.SetResponsiblesCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot.ToViewDTO();
                }

                if (viewDTO.ImplementCommand != null)
                {
                    viewDTO.ImplementCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot.ToViewDTO();
                }
            }

            if (viewDTO.SetResponsiblesCommand != null)
            {
                var setResponsibles = viewDTO.SetResponsiblesCommand.FromViewDTO<SetResponsiblesDocumentCommand>(document);
                await DocumentService.ExecuteCommand(setResponsibles);
            }

            if (viewDTO.ImplementCommand != null)
            {
                var implementCommand = viewDTO.ImplementCommand.FromViewDTO<ImplementDocumentCommand>(document);
                await DocumentService.ExecuteCommand(implementCommand);
            }
        }

        /// <summary>
        /// Top managers get a copy of the configured comment list; everyone else gets an empty
        /// list.
        /// </summary>
        private List<string> GetSuggestedComments(SendToAcquaintanceDocumentCommand command)
        {
            var profile = command.Profile;

            if (!profile.Appointment.IsTopManager())
            {
                return new List<string>();
            }

            return config.AcquaintanceSuggestedComments.ToList();
        }

        /// <summary>
        /// Offers to mark the document implemented only when the profile has the Implementation
        /// permission, self-implementation is available and delegation allows the implement
        /// command. The draft carries a fixed preset comment.
        /// </summary>
        private ImplementDocumentCommandViewDTO? GetImplement(SendToAcquaintanceDocumentCommand command)
        {
            var document = command.Document;
            var profile = command.Profile;

            var contexts = Services.Profiles.ProfileContexts.For(profile);
            if (!contexts.Permissions.Contains(ProfilePermission.Implementation))
            {
                return null;
            }

            if (GetSetOneselfImplementor(command) == null)
            {
                return null;
            }

            if (!command.CanPassDelegation<ImplementDocumentCommand>())
            {
                return null;
            }

            var implementCommand = new ImplementDocumentCommand
            {
                CommandDelegation = command.CommandDelegation,
                Document = document,
                Profile = profile,
                Comment = "Ответа не требует"
            };

            return implementCommand.ToViewDTO<ImplementDocumentCommandViewDTO>();
        }

        private SetOneselfImplementorDocumentCommandViewDTO? GetSetOneselfImplementor(SendToAcquaintanceDocumentCommand command)
        {
            // Null here means no self-implementor command can be nested under this send, which
            // also disables the implement option and the auto-implementing responsibles option.
            var setOneselfImplementorCommand = command.CreateNestedCommand2<SetOneselfImplementorDocumentCommand>();
            if (setOneselfImplementorCommand == null)
            {
                return null;
            }

            return setOneselfImplementorCommand.ToViewDTO<SetOneselfImplementorDocumentCommandViewDTO>();
        }

        private SetResponsiblesDocumentCommandViewDTO? GetSetResponsibles(SendToAcquaintanceDocumentCommand command)
        {
            var document = command.Document;
            var profile = command.Profile;

            var contexts = Services.Profiles.ProfileContexts.For(profile);
            if (!contexts.Permissions.Contains(ProfilePermission.AppointResponsibles))
            {
                return null;
            }

            // Responsibles are offered only with the AppointResponsibles permission and an
            // available action for this profile.
            var actions = DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile);
            if (actions == null)
            {
                return null;
            }

            if (!command.CanPassDelegation<SetResponsiblesDocumentCommand>())
            {
                return null;
            }

            // When the user can become implementor, a fresh responsibles command with
            // AutoImplement set is offered instead of the nested one. This matches the
            // self-implementor step that ExecuteAsync runs first.
            var oneselfImplementor = GetSetOneselfImplementor(command) != null;
            if (oneselfImplementor)
            {
                var setResponsiblesCommand = new SetResponsiblesDocumentCommand
                {
                    CommandDelegation = command.CommandDelegation,
                    Document = document,
                    Profile = profile,
                    AutoImplement = true,
                };
                return setResponsiblesCommand.ToViewDTO<SetResponsiblesDocumentCommandViewDTO>();
            }

            // Otherwise the nested responsibles command is used, or nothing is offered if none can
            // be created.
            var nestedCommand = command.CreateNestedCommand2<SetResponsiblesDocumentCommand>();

            if (nestedCommand == null)
            {
                return null;
            }

            return nestedCommand.ToViewDTO<SetResponsiblesDocumentCommandViewDTO>();
        }
    }
}
