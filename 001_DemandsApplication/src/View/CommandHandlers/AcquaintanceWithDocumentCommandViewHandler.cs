/*
 * Builds and runs the combined form for acquainting with a document, which can carry further
 * optional commands: forward for acquaintance, take the implementation oneself, set responsibles
 * and implement. While drafts are filled, each optional command is offered only when permissions,
 * document state, the profile's appointment and delegation allow it, and the responsibles and
 * implement commands also require the oneself-implementor command to be available. Execution runs
 * the commands in a fixed order: acquaintance first, then forwarding, then the oneself-implementor
 * command, whose NewImplementationSlot is handed to the responsibles and implement commands. A
 * blank comment is replaced by one generated from the forwarded people, the responsibles and the
 * forwarding comment.
 */
using System.Text;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Employees;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Actions.Documents;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils.Declensions;
using Demands.Services.Profiles;

namespace Demands.Application.View.CommandHandlers;

public class AcquaintanceWithDocumentCommandViewHandler(
    IUserService userService,
    IDocumentService documentService)
    : DocumentCommandViewHandler<AcquaintanceWithDocumentCommand, AcquaintanceWithDocumentCommandViewDTO>(
        userService,
        documentService)
{
    /// <summary>
    /// Attaches the optional commands to a draft; GetSetOneselfImplementor runs once here and again
    /// inside GetSetResponsibles and GetImplement. The forwarding draft is null whenever
    /// CreateNestedCommand2 returns null. The special title is set only when the document has no
    /// implementation yet, the oneself-implementor command is offered and the profile's appointment
    /// is a top manager; otherwise it stays null.
    /// </summary>
    protected override void FillDraft(AcquaintanceWithDocumentCommandViewDTO draft,
        AcquaintanceWithDocumentCommand command)
    {
        draft.SendToAcquaintanceCommand = command.CreateNestedCommand2<SendToAcquaintanceDocumentCommand>(null)
            ?.ToViewDTO<SendToAcquaintanceDocumentCommandViewDTO>();
        draft.SetOneselfImplementorCommand = GetSetOneselfImplementor(command);
        draft.SetResponsiblesCommand = GetSetResponsibles(command);
        draft.ImplementCommand = GetImplement(command);
        draft.CommandTitle =
            command.Document.Implementation.IsEmpty() &&
            draft.SetOneselfImplementorCommand != null &&
            command.Profile.Appointment.IsTopManager()
                ? "Расписать"
                : null;
    }

    protected override async Task ExecuteAsync(AcquaintanceWithDocumentCommandViewDTO viewDTO, Document document,
        CancellationToken ct)
    {
        var acquaintanceWithDocumentCommand = viewDTO.FromViewDTO<AcquaintanceWithDocumentCommand>(document);
        // The forwarding command is built before the comment so the generated text names only the
        // appointments left after filtering.
        var sendToAcquaintanceCommand = GetSendToAcquaintance(viewDTO, document);
        acquaintanceWithDocumentCommand.Comment = acquaintanceWithDocumentCommand.Comment.IsNullOrWhiteSpace()
            ? GenerateAcquaintanceWithDocumentComment(sendToAcquaintanceCommand, viewDTO)
            : acquaintanceWithDocumentCommand.Comment;
        // The acquaintance command always runs first, before any of the optional commands.
        await DocumentService.ExecuteCommand(acquaintanceWithDocumentCommand);
        // Forwarding is skipped when filtering leaves nobody, e.g. when every forwarded
        // appointment was also chosen as a responsible.
        if (sendToAcquaintanceCommand != null && sendToAcquaintanceCommand.AcquaintanceAppointments.Any())
        {
            await DocumentService.ExecuteCommand(sendToAcquaintanceCommand);
        }

        // The responsibles and implement commands run only inside this block, so a DTO carrying
        // them without the oneself-implementor command executes neither.
        if (viewDTO.SetOneselfImplementorCommand != null)
        {
            var setOneselfImplementorCommand =
                viewDTO.SetOneselfImplementorCommand.FromViewDTO<SetOneselfImplementorDocumentCommand>(document);
            await DocumentService.ExecuteCommand(setOneselfImplementorCommand);
            if (viewDTO.SetResponsiblesCommand != null)
            {
                var setResponsiblesDocumentCommand =
                    viewDTO.SetResponsiblesCommand.FromViewDTO<SetResponsiblesDocumentCommand>(document);
                // The slot is read after the oneself-implementor command has executed, so both
                // follow-up commands target the implementation slot it reports.
                setResponsiblesDocumentCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot;
                await DocumentService.ExecuteCommand(setResponsiblesDocumentCommand);
            }

            if (viewDTO.ImplementCommand != null)
            {
                var implementDocumentCommand =
                    viewDTO.ImplementCommand.FromViewDTO<ImplementDocumentCommand>(document);
                implementDocumentCommand.Slot = setOneselfImplementorCommand.NewImplementationSlot;
                await DocumentService.ExecuteCommand(implementDocumentCommand);
            }
        }
    }

    /// <summary>
    /// Returns null when the form has no forwarding part. Otherwise it converts the DTO and drops
    /// appointments that were also chosen as responsibles: forwarding to A and B with responsible B
    /// leaves A. Responsibles with a null appointment remove no one. The filtered list is then
    /// replaced by whatever the document's forwarding action returns from
    /// GetAppointmentsToAcquaint.
    /// </summary>
    private SendToAcquaintanceDocumentCommand GetSendToAcquaintance(AcquaintanceWithDocumentCommandViewDTO viewDTO,
        Document document)
    {
        if (viewDTO.SendToAcquaintanceCommand == null)
        {
            return null;
        }

        var command = viewDTO.SendToAcquaintanceCommand.FromViewDTO<SendToAcquaintanceDocumentCommand>(document);

        if (viewDTO.SetResponsiblesCommand != null)
        {
            command.AcquaintanceAppointments = command.AcquaintanceAppointments
                .Where(x => viewDTO.SetResponsiblesCommand.Responsibles.All(r => r.Appointment == null || r.Appointment.Id != x.Id))
                .ToList();
        }


        command.AcquaintanceAppointments = ((ISendToAcquaintanceDocumentAction)DocumentService
            .GetActionFor<SendToAcquaintanceDocumentCommand>(document, command.Profile))
            .GetAppointmentsToAcquaint(command);
        return command;
    }

    /// <summary>
    /// Returns null only when the form has neither a forwarding nor a responsibles part. Otherwise
    /// it appends up to three lines: the acquaintances' names in the accusative case, the
    /// responsibles' names in the genitive case, and the forwarding comment as typed. If all three
    /// are empty the result is an empty string, not null.
    /// </summary>
    private string GenerateAcquaintanceWithDocumentComment(SendToAcquaintanceDocumentCommand command,
        AcquaintanceWithDocumentCommandViewDTO viewDTO)
    {
        if (viewDTO.SendToAcquaintanceCommand == null && viewDTO.SetResponsiblesCommand == null)
        {
            return null;
        }

        var declension = Service<IDeclensionService>.GetInstance();
        var appointmentService = Service<IAppointmentService>.GetInstance();
        // A null forwarding command (none left to send) yields an empty name list rather than
        // failing.
        var acquaints = (command == null ? new List<Appointment>() : command.AcquaintanceAppointments)
            .Select(x => x.Employee)
            .Select(x => declension.LastNameWithInitials(x, DeclensionCase.Accusative))
            .ToList();
        var signComment = viewDTO.SendToAcquaintanceCommand?.Comment;

        // Responsibles without an appointment are skipped; the rest are reloaded by id through the
        // appointment service to reach their employee.
        var signs = viewDTO.SetResponsiblesCommand == null ? new List<string>() : viewDTO.SetResponsiblesCommand
            .Responsibles
            .Select(x => x.Appointment)
            .Where(x => x != null)
            .Select(x => appointmentService.Get(x.Id))
            .Select(x => x.Employee)
            .Select(x => declension.LastNameWithInitials(x, DeclensionCase.Genitive))
            .ToList();


        var setResponsiblesComment = new StringBuilder();
        if (acquaints.Any())
        {
            setResponsiblesComment.AppendLine($"Ознакомить {acquaints.ToCommaSeparatedString()}");
        }

        if (signs.Any())
        {
            setResponsiblesComment.AppendLine($"{signs.ToCommaSeparatedString()} в работу");
        }

        if (!signComment.IsNullOrWhiteSpace())
        {
            setResponsiblesComment.AppendLine(signComment);
        }


        return setResponsiblesComment.ToString();
    }


    /// <summary>
    /// Offers the implement command only with the ImplementDocuments permission, an available
    /// oneself-implementor command and a delegation that can pass it. The draft carries the current
    /// delegation, document and profile and a fixed preset comment.
    /// </summary>
    private ImplementDocumentCommandViewDTO GetImplement(AcquaintanceWithDocumentCommand command)
    {
        var document = command.Document;
        var profile = command.Profile;

        if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.ImplementDocuments))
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

        var implementCommand =
            new ImplementDocumentCommand
            {
                CommandDelegation = command.CommandDelegation,
                Document = document,
                Profile = profile,
                Comment = "Ответа не требует"
            };
        return implementCommand.ToViewDTO<ImplementDocumentCommandViewDTO>();
    }

    /// <summary>
    /// Offers taking the implementation only while the document is ApprovalPaused, Approved or
    /// AwaitingDispatch and the profile's appointment does not already own an implementation entry.
    /// The profile must be either the boss of the author's org unit or an owner in the acquaintance
    /// list.
    /// </summary>
    private SetOneselfImplementorDocumentCommandViewDTO GetSetOneselfImplementor(AcquaintanceWithDocumentCommand command)
    {
        var document = command.Document;
        var profile = command.Profile;
        if (!document.State.In(DocumentState.ApprovalPaused, DocumentState.Approved, DocumentState.AwaitingDispatch))
        {
            return null;
        }

        if (document.Implementation.Any(x => x.Owner == profile.Appointment))
        {
            return null;
        }

        var topManagerAppointment = document.AuthorProfile.Appointment.OrgUnit.BossAppointment;

        var isTopManager = profile.Appointment == topManagerAppointment;
        var isAcquaintance =
            document.Acquaintance.Select(x => x.Owner).Contains(profile.Appointment);
        if (!isTopManager && !isAcquaintance)
        {
            return null;
        }

        if (!command.CanPassDelegation<SetOneselfImplementorDocumentCommand>())
        {
            return null;
        }


        var commands = DocumentService.GetCommandsBlanksFor<SetOneselfImplementorDocumentCommand>(document, profile);


        // When the current profile is the delegation's receiver, the blank from the same granter
        // is chosen; otherwise the blank belonging to the profile itself. SingleOrDefault throws
        // if more than one blank matches.
        var implementCommand = command.CommandDelegation?.ReceiverProfile == profile
            ? commands.SingleOrDefault(x => x.CommandDelegation.Granter == command.CommandDelegation.Granter)
            : commands.SingleOrDefault(x => x.Profile == profile);
        if (implementCommand == null)
        {
            return null;
        }

        // The blank gets the handler command's delegation so the implementor command runs under
        // the same delegation.
        implementCommand.CommandDelegation = command.CommandDelegation;
        return implementCommand.ToViewDTO<SetOneselfImplementorDocumentCommandViewDTO>();
    }

    /// <summary>
    /// Offers setting responsibles only with the SetResponsibles permission, a document action
    /// implementing ISetResponsiblesDocumentAction, an available oneself-implementor command and a
    /// delegation that can pass it; AutoImplement is preset to true.
    /// </summary>
    private SetResponsiblesDocumentCommandViewDTO GetSetResponsibles(AcquaintanceWithDocumentCommand command)
    {
        var document = command.Document;
        var profile = command.Profile;
        if (!ProfileContexts.For(profile).Permissions.Contains(ProfilePermission.SetResponsibles))
        {
            return null;
        }

        if (!(DocumentService.GetActionFor<SetResponsiblesDocumentCommand>(document, profile) is ISetResponsiblesDocumentAction))
        {
            return null;
        }

        if (GetSetOneselfImplementor(command) == null)
        {
            return null;
        }

        if (!command.CanPassDelegation<SetResponsiblesDocumentCommand>())
        {
            return null;
        }

        var setResponsiblesCommand =
            new SetResponsiblesDocumentCommand
            {
                CommandDelegation = command.CommandDelegation,
                Document = document,
                Profile = profile,
                AutoImplement = true
            };
        return setResponsiblesCommand.ToViewDTO<SetResponsiblesDocumentCommandViewDTO>();
    }
}
