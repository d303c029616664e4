using System.Collections;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Request;
using Demands.Services;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Application.View.QueryHandlers.OrgGroups;

/// <summary>
/// The drafts of the registered requests on org groups (the requests of an OrgGroups namespace, this
/// one aside) that the profile can run, each filled for the profile by its handler.
/// </summary>
public class GetOrgGroupRequestsQueryViewHandler(IEnumerable<RequestDescriptor> descriptors, IServiceProvider serviceProvider, IUserService userService)
    : QueryHandler<GetOrgGroupRequestsQueryViewDTO>
{
    protected override object Execute(GetOrgGroupRequestsQueryViewDTO request)
    {
        var profile = userService.User.AggregatedProfile.Profiles.Single(x => x.Id == request.ProfileId);
        return descriptors
            .Where(x => x.RequestType != typeof(GetOrgGroupRequestsQueryViewDTO) && x.RequestType.Namespace?.EndsWith(".OrgGroups") == true)
            .Select(x => serviceProvider.GetRequiredService(x.HandlerType))
            // The query and command handlers draft through GetDrafts(Profile) of their generic base.
            .SelectMany(x => ((IEnumerable)x.GetType().GetMethod(nameof(GetDrafts), [typeof(Profile)])?.Invoke(x, [profile]) ?? Array.Empty<IRequestDTO>()).Cast<IRequestDTO>())
            .ToList();
    }
}
