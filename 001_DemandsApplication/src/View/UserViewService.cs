/*
 * Serves the current user's view data and dispatches named queries and commands. Get builds the
 * user DTO with sections and tab counters for each aggregated profile, and GetImpersonationMode
 * maps roles to an impersonation mode. ExecuteQuery and ExecuteCommand share one path that
 * resolves a handler by name, checks the chosen profile and runs the handler wrapped in its
 * request pipelines.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Search;
using Demands.Application.View.DTO.User;
using Demands.Request;
using Demands.Application.Public.View;
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Queries;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using Demands.Services.Search;
using Microsoft.Extensions.DependencyInjection;

namespace  Demands.Application.View;

public class UserViewService : BaseService, IUserViewService
{
    private readonly IRequestResolver requestResolver;
    private readonly IServiceProvider serviceProvider;
    private readonly RequestPipelineResolver pipelineResolver;

    public UserViewService(IRequestResolver requestResolver, IServiceProvider serviceProvider, RequestPipelineResolver pipelineResolver)
    {
        this.requestResolver = requestResolver;
        this.serviceProvider = serviceProvider;
        this.pipelineResolver = pipelineResolver;
    }

    public virtual async Task<UserViewDTO> Get(CancellationToken ct)
    {
        var dto = User.ToViewDTO();
        var aggregatedProfiles = Profiles.AggregatedFor(User);
        foreach (var aggregatedProfileDTO in dto.AggregatedProfiles)
        {
            // Single throws if a DTO profile id matches none, or more than one, of the user's
            // aggregated profiles.
            var profile = aggregatedProfiles.Single(x => aggregatedProfileDTO.Id == x.Id);
            var sections = await Service<SectionCache>.GetInstance().Get(profile, ct);
            // Every profile lands on the profile history section, whatever sections it has.
            aggregatedProfileDTO.LandingSectionId = WellKnownSection.ProfileHistory.Id;
            // A tab's counter is its number of attention items, or null when there are none. So 3
            // items give 3, and an empty list gives no counter rather than 0.
            aggregatedProfileDTO.Sections = sections.Select(x => new SectionViewDTO
            {
                Id = x.Id,
                Name = x.Name,
                Tabs = x.Tabs.Select(t => new TabViewDTO { Id = t.Id, Name = t.Name, Counter = t.AttentionItemIds.Any() ? (int?)t.AttentionItemIds.Count : null }).ToList(),
                PrimaryCounterTabsIds = x.PrimaryCounterTabs.Select(t => t.Id).ToList(),
                SecondaryCounterTabsIds = x.SecondaryCounterTabs.Select(t => t.Id).ToList()
            }).ToList();
        }
        return dto;
    }

    public virtual string? GetImpersonationMode()
    {
        // Impersonator wins over ReadOnlyImpersonator when both are held, and role names match
        // ignoring case.
        var impersonationType = UserService.Roles.Contains("Impersonator", StringComparer.OrdinalIgnoreCase) ? "full" :
            UserService.Roles.Contains("ReadOnlyImpersonator", StringComparer.OrdinalIgnoreCase) ? "readonly" : null;
        // Android clients always get null, whatever their roles.
        return UserService.ClientApplication != WellKnownApplication.Android ? impersonationType : null;
    }

    public async Task<object> ExecuteQuery(QueryViewDTO dto, CancellationToken ct)
    {
        return await ExecuteRequest(dto, ct);
    }

    public async Task<object> ExecuteCommand(CommandViewDTO dto, CancellationToken ct)
    {
        return await ExecuteRequest(dto, ct);
    }

    private async Task<object> ExecuteRequest(IRequestDTO dto, CancellationToken ct)
    {
        // An unknown request name stops here with InvalidOperationException, before any profile
        // check.
        var requestType = requestResolver.GetHandlerType(dto.RequestName);
        if (requestType == null)
            throw new InvalidOperationException($"Unable to resolve request {dto.RequestName}");

        var handler = (IRequestHandler)serviceProvider.GetService(requestType)!;

        // The requested profile must belong to the current user's aggregated profile. A missing
        // user and an unknown profile id both end in ValidationException.
        var profile = User?.AggregatedProfile.Profiles.SingleOrDefault(x => x.Id == dto.ProfileId);
        if (profile == null)
            throw new ValidationException();
        if (!handler.CanExecute(profile))
            throw new ValidationException();

        // Aggregate wraps the handler in each pipeline in turn, so the last pipeline listed runs
        // first. With pipelines A then B, B calls A, which calls the handler. With no pipelines,
        // the handler runs directly.
        return await pipelineResolver.Get(dto)
            .Select(x => (IRequestPipeline)serviceProvider.GetRequiredService(x))
            .Aggregate(
                new RequestHandlerDelegate<object>(() => handler.ExecuteAsync(dto, ct)),
                (next, pipeline) => () => pipeline.HandleAsync(dto, next, ct)
            )();
    }
}
