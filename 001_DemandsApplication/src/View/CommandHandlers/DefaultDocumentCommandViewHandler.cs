/*
 * Closed generic handler with no members of its own, so a command and view DTO pair with no
 * special behaviour gets the base class's draft listing, draft saving and single-command execution
 * unchanged.
 */
using Demands.Application.View.DTO.Command;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers;

public sealed class
    DefaultDocumentCommandViewHandler<TDocumentCommand, TDocumentCommandViewDTO, TDocument>(
        IUserService userService,
        IDocumentService documentService)
    : DocumentCommandViewHandler<TDocumentCommand, TDocumentCommandViewDTO, TDocument>(
        userService, documentService)
    where TDocumentCommand : IDocumentCommand
    where TDocumentCommandViewDTO : DocumentCommandViewDTO<TDocumentCommand>, new()
    where TDocument : Document;
