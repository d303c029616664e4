using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Profiles;
using Demands.Request;

namespace Demands.Application.Requests
{
    /// <summary>
    /// Untyped request handler. The request is passed as object and cast by the implementation.
    /// </summary>
    public interface IRequestHandler
    {
        /// <summary>
        /// Возвращает true, если текущий профиль может выполнить запрос
        /// </summary>
        bool CanExecute(Profile profile);

        /// <summary>
        /// Выполнение запроса
        /// </summary>
        Task<object> ExecuteAsync(object request, CancellationToken ct);
    }

    /// <summary>
    /// Typed overload. T is contravariant, so a handler for a base request type also accepts
    /// derived requests.
    /// </summary>
    public interface IRequestHandler<in T> : IRequestHandler where T : IRequestDTO
    {
        /// <summary>
        /// Выполнить запрос
        /// </summary>
        Task<object> ExecuteAsync(T request, CancellationToken ct);
    }
}
