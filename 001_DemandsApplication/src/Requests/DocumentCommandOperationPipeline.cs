using Demands.Request;
using Demands.Services;

namespace Demands.Application.Requests
{
    /// <summary>
    /// A command request of the screen is one operation: what the commands its handler runs change
    /// is saved together at its end, and nothing of it when one of them is refused.
    /// </summary>
    public class DocumentCommandOperationPipeline(IDocumentService documentService) : IRequestPipeline<IDocumentCommandDTO>
    {
        public Task<object> HandleAsync(object request, RequestHandlerDelegate<object> next, CancellationToken ct) =>
            HandleAsync((IDocumentCommandDTO)request, next, ct);

        public async Task<object> HandleAsync(IDocumentCommandDTO request, RequestHandlerDelegate<object> next, CancellationToken ct)
        {
            object result = null;
            await documentService.ExecuteOperation(async () => result = await next());
            return result;
        }
    }
}
