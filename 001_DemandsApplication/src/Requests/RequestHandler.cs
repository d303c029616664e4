/*
 * A base for typed request handlers. The untyped ExecuteAsync casts the request and forwards it to
 * the typed one, which by default wraps the synchronous Execute result in a task.
 */
using Demands.Core.Model.Profiles;
using Demands.Request;
using System;
using System.Threading;
using System.Threading.Tasks;
using Demands.Common;

namespace Demands.Application.Requests
{
    public abstract class RequestHandler<TRequestDTO> : IRequestHandler<TRequestDTO> where TRequestDTO : IRequestDTO
    {  
        public virtual bool CanExecute(Profile profile)
        {
            return true;
        }

        public Task<object> ExecuteAsync(object request, CancellationToken ct)
        {
            // The cast throws InvalidCastException when the request is not a TRequestDTO.
            return ExecuteAsync((TRequestDTO)request, ct);
        }

        public virtual Task<object> ExecuteAsync(TRequestDTO request, CancellationToken ct)
        {
            return TaskEx.AsTask<object>(Execute(request));
        }

        /// <summary>
        /// Subclasses override either this or the typed ExecuteAsync; with neither, every call
        /// throws NotSupportedException.
        /// </summary>
        protected virtual object Execute(TRequestDTO request)
        {
            throw new NotSupportedException();
        }
    }
}
