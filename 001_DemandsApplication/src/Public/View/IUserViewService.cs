/*
 * Current-user entry point for the view: the user DTO, the impersonation mode as a string, and
 * generic query and command execution with untyped results.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.User;

namespace Demands.Application.Public.View
{
    public interface IUserViewService
    {
        Task<UserViewDTO> Get(CancellationToken ct);
        string GetImpersonationMode();

        Task<object> ExecuteQuery(QueryViewDTO dto, CancellationToken ct);

        Task<object> ExecuteCommand(CommandViewDTO dto, CancellationToken ct);
    }
}
