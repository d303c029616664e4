/*
 * Declares a document command handler that also builds the edit view DTO for a given document,
 * either as a draft or as a blank.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Application.View.CommandHandlers;

public interface IEditDocumentCommandViewHandler 
    : IDocumentCommandHandler
{
    public Task<EditDocumentCommandViewDTO> GetDraftAsync(Document document);

    public Task<EditDocumentCommandViewDTO> GetBlankAsync(Document document);
}
