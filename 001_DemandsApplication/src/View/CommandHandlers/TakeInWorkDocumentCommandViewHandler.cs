/*
 * Handles taking a document into work, optionally bundled with acquaintance, setting responsibles
 * and implementing. FillDraft asks three builders for nested command DTOs. Each builder returns
 * null when the profile lacks the permission, the service has no suitable action, or delegation
 * cannot pass. ExecuteAsync runs the steps that are present in a fixed order: acquaintance, take
 * in work, set responsibles, implement. The take-in-work command's Slot and Profile supply the
 * delegation granted to the set-responsibles step, so that step must follow it.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Signatures;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Actions;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Demands.Application.View.CommandHandlers
{
    public class TakeInWorkDocumentCommandViewHandler
        : TakeInWorkDocumentCommandViewHandler<Document>
    {

        public TakeInWorkDocumentCommandViewHandler(
            IUserService userService,
            IDocumentService documentService
            )
            : base(userService, documentService)
        {
        }

    }


    /// <summary>
    /// Generic base so derived handlers can work with a narrower document type. TDocument also
    /// selects which ImplementDocumentAction type GetImplement accepts.
    /// </summary>
    public abstract class TakeInWorkDocumentCommandViewHandler<TDocument>
        : DocumentCommandViewHandler<TakeInWorkDocumentCommand, TakeInWorkDocumentCommandViewDTO, TDocument>
        where TDocument : Document
    {

        protected TakeInWorkDocumentCommandViewHandler(
            IUserService userService,
            IDocumentService documentService
            )
            : base(userService, documentService)
        {
        }


        protected override void FillDraft(TakeInWorkDocumentCommandViewDTO draft, TakeInWorkDocumentCommand command)
        {
            draft.SetResponsiblesCommand = GetSetResponsibles(command);
            draft.AcquaintanceWithCommand = GetAcquaintanceWith(command);
            draft.ImplementCommand = GetImplement(command);

            // InsistOnImplementing tracks whether an implement step exists: it is null without one
            // and defaults to false with one.
            draft.InsistOnImplementing = draft.ImplementCommand == null
                ? null
                : false
                ;
        }


        protected override async Task ExecuteAsync(TakeInWorkDocumentCommandViewDTO viewDTO, TDocument document, CancellationToken ct)
        {
            if (viewDTO.AcquaintanceWithCommand != null)
            {
                var acquaintanceWithCommand = viewDTO.AcquaintanceWithCommand.FromViewDTO(document);

                await DocumentService.ExecuteCommand(acquaintanceWithCommand);
            }

            var takeInWorkCommand = viewDTO.FromViewDTO<TakeInWorkDocumentCommand>(document);

            // The main command executes before set-responsibles because the granter delegation
            // below is read from its Slot.
            await DocumentService.ExecuteCommand(takeInWorkCommand);

            if (viewDTO.SetResponsiblesCommand != null)
            {
                var setResponsiblesCommand = viewDTO.SetResponsiblesCommand.FromViewDTO<SetResponsiblesDocumentCommand>(document);

                // FirstOrDefault leaves GranterDelegation null when no delegation matches the
                // profile's appointment, and takes only the first when several do.
                setResponsiblesCommand.GranterDelegation = takeInWorkCommand.Slot.GetDelegations(takeInWorkCommand.Profile.Appointment).FirstOrDefault();

                await DocumentService.ExecuteCommand(setResponsiblesCommand);
            }

            if (viewDTO.ImplementCommand != null)
            {
                var implementCommand = viewDTO.ImplementCommand.FromViewDTO(document);

                await DocumentService.ExecuteCommand(implementCommand);
            }
        }


        protected SetResponsiblesDocumentCommandViewDTO? GetSetResponsibles(
            TakeInWorkDocumentCommand takeInWorkCommand
            )
        {
            var document = takeInWorkCommand.Document;
            var profile = takeInWorkCommand.Profile;

            // Each guard below returns null and drops the set-responsibles step from the draft.
            // The guards are a missing document or profile, no InWorkResponsible permission, an
            // action that is not ISetResponsiblesDocumentAction, or delegation that cannot pass.
            if (document == null || profile == null)
            {
                return null;
            }

            var profileContext = ProfileContexts.For(profile);

            if (!profileContext.Permissions.Contains(ProfilePermission.InWorkResponsible))
            {
                return null;
            }

            var action = DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile) as ISetResponsiblesDocumentAction;

            if (action == null)
            {
                return null;
            }

            if (!(takeInWorkCommand.CanPassDelegation<SetResponsiblesDocumentCommand>()))
            {
                return null;
            }

            // Unlike the set-oneself handlers, the slot is known here up front. FillBlank lets the
            // action complete the command for that slot before it is converted to a DTO.
            var command = new SetResponsiblesDocumentCommand()
            {
                CommandDelegation = takeInWorkCommand.CommandDelegation,
                Document = document,
                Profile = profile,
                Slot = takeInWorkCommand.Slot,
                AutoImplement = true
            };

            action.FillBlank(command, takeInWorkCommand.Slot);

            return command.ToViewDTO<SetResponsiblesDocumentCommandViewDTO>();
        }


        protected AcquaintanceWithDocumentCommandViewDTO? GetAcquaintanceWith(TakeInWorkDocumentCommand parentCommand)
        {
            // Same mapping as in the set-oneself-implementor handler: a null nested command gives
            // a null DTO, and a missing Document or Profile becomes Guid.Empty.
            var command = (AcquaintanceWithDocumentCommand)parentCommand.CreateNestedCommand2<AcquaintanceWithDocumentCommand>(null);

            if (command != null)
            {
                var viewDTO = new AcquaintanceWithDocumentCommandViewDTO()
                {
                    Id = command.Id,
                    CommandDelegation = command.CommandDelegation?.ToViewDTO(),
                    DocumentId = command.Document?.Id ?? Guid.Empty,
                    Profile = command.Profile?.ToViewDTO(),
                    ProfileId = command.Profile?.Id ?? Guid.Empty,
                    Slot = command.Slot?.ToViewDTO(),
                    Comment = command.Comment
                };

                return viewDTO;
            }
            else
            {
                return null;
            }
        }


        private ImplementDocumentCommandViewDTO? GetImplement(TakeInWorkDocumentCommand parentCommand)
        {
            var document = parentCommand.Document;
            var profile = parentCommand.Profile;

            if (document == null || profile == null)
            {
                return null;
            }

            var profileContext = ProfileContexts.For(profile);

            if (!profileContext.Permissions.Contains(ProfilePermission.InWorkImplementor))
            {
                return null;
            }

            // The as-cast yields null when the service returns an action of another kind or for
            // another document type. That drops the implement step.
            var action = DocumentService.GetActionFor<ImplementDocumentCommand>(document, profile) as ImplementDocumentAction<TDocument>;

            if (action == null)
            {
                return null;
            }

            if (!(parentCommand.CanPassDelegation<ImplementDocumentCommand>()))
            {
                return null;
            }

            // Beyond the permission and delegation checks, the action itself must accept this
            // document and profile. Only then is an implement command for the take-in-work slot
            // offered.
            if (!action.CanExecute(document, profile))
            {
                return null;
            }

            var command = new ImplementDocumentCommand()
            {
                CommandDelegation = parentCommand.CommandDelegation,
                Document = document,
                Profile = profile,
                Slot = parentCommand.Slot
            };

            return command.ToViewDTO<ImplementDocumentCommandViewDTO>();
        }
    }
}
