/*
 * A document request handler that can also save a command DTO as a draft.
 */
using System.Threading.Tasks;
using Demands.Request;

namespace Demands.Application.Requests
{
    public interface IDocumentCommandHandler : IDocumentRequestHandler, IRequestHandler
    {
        Task<IDocumentCommandDTO> SaveDraftAsync(IDocumentCommandDTO commandDTO);
    }
}
