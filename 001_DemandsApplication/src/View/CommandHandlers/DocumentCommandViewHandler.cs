/*
 * Generic base for view handlers that turn a document command into a view DTO and back. Listing
 * drafts asks the document service for command blanks for the current profile and passes each
 * converted DTO with its command to the FillDraft hook for subclasses to enrich. Saving a draft
 * first switches the user's operation profile, then converts the DTO, stores it through
 * CommandDraftService and returns the stored command as a fresh DTO. Execution by default converts
 * the DTO and runs that single command; the two-parameter form fixes the document type to
 * Document.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers;

public abstract class DocumentCommandViewHandler<TDocumentCommand, TDocumentCommandViewDTO>(
    IUserService userService,
    IDocumentService documentService)
    : DocumentCommandViewHandler<TDocumentCommand, TDocumentCommandViewDTO, Document>(userService, documentService)
    where TDocumentCommand : DocumentCommand
    where TDocumentCommandViewDTO : DocumentCommandViewDTO<TDocumentCommand>, new();

public abstract class DocumentCommandViewHandler<TDocumentCommand, TDocumentCommandViewDTO, TDocument>(
    IUserService userService,
    IDocumentService documentService)
    : DocumentCommandHandler<TDocumentCommandViewDTO, TDocument>(userService, documentService), IDocumentCommandViewHandler
    where TDocumentCommand : IDocumentCommand
    where TDocumentCommandViewDTO : DocumentCommandViewDTO<TDocumentCommand>, new()
    where TDocument : Document
{
    protected override async Task<TDocumentCommandViewDTO> SaveDraftAsync(TDocumentCommandViewDTO viewDTO)
    {
        // The delegation's receiving profile takes precedence over ProfileId, so a delegated draft
        // is saved under the receiver; this must happen before the base save runs.
        User.SetOperationProfile(viewDTO.CommandDelegation?.ReceiverProfile.Id ?? viewDTO.ProfileId);

        return await base.SaveDraftAsync(viewDTO);
    }

    protected override async Task<TDocumentCommandViewDTO> SaveDraftAsync(TDocumentCommandViewDTO commandDTO,
        TDocument document)
    {
        var command = commandDTO.FromViewDTO(document);
        await CommandDraftService.SaveDraft(command);
        return command.ToViewDTO<TDocumentCommandViewDTO>();
    }

    public override IReadOnlyCollection<TDocumentCommandViewDTO> GetDrafts(TDocument document)
    {
        // When the profile cannot execute the command, an empty list is returned and FillDraft is
        // never called.
        if (!CanExecute(document, User.Profile))
        {
            return [];
        }

        return DocumentService.GetCommandsBlanksFor<TDocumentCommand>(document, User.Profile)
            .Select(command =>
            {
                var dto = command.ToViewDTO<TDocumentCommandViewDTO>();
                FillDraft(dto, command);
                return dto;
            })
            .ToList();
    }

    /// <summary>
    /// Does nothing by default; overrides add extra commands or fields to each listed draft.
    /// </summary>
    protected virtual void FillDraft(TDocumentCommandViewDTO draft, TDocumentCommand command)
    {
    }

    protected override async Task ExecuteAsync(TDocumentCommandViewDTO viewDTO, TDocument document,
        CancellationToken ct)
    {
        var command = viewDTO.FromViewDTO(document);
        await DocumentService.ExecuteCommand(command);
    }

    private (TDocumentCommandViewDTO, TDocumentCommand) ToDraftAndCommand(IDocumentCommand command)
    {
        // The cast throws InvalidCastException if the command is not a TDocumentCommand.
        return (command.ToViewDTO<TDocumentCommandViewDTO>(), (TDocumentCommand)command);
    }
}
