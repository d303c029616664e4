/*
 * A pipeline step gets the request and a next delegate that yields the response of the rest of the
 * chain. The generic form narrows the request type.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Request;

namespace Demands.Application.Requests
{
    public interface IRequestPipeline
    {
        Task<object> HandleAsync(object request, RequestHandlerDelegate<object> next, CancellationToken ct);
    }

    public interface IRequestPipeline<in TRequest> : IRequestPipeline where TRequest : IRequestDTO
    {
        Task<object> HandleAsync(TRequest request, RequestHandlerDelegate<object> next, CancellationToken ct);
    }

    public delegate Task<TResponse> RequestHandlerDelegate<TResponse>();
}
