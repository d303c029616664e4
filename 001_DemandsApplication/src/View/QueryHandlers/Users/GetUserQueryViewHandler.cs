using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Users;

namespace Demands.Application.View.QueryHandlers.Users;

/// <summary>
/// The current user's view, as <see cref="UserViewService.Get"/> builds it.
/// </summary>
public class GetUserQueryViewHandler(UserViewService userViewService) : QueryHandler<GetUserQueryViewDTO>
{
    public override async Task<object> ExecuteAsync(GetUserQueryViewDTO request, CancellationToken ct)
    {
        return await userViewService.Get(ct);
    }
}
