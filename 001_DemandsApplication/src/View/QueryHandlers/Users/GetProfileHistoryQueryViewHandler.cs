using Demands.Application.Requests;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.View.DTO.User;
using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Users;

/// <summary>
/// A page of the user's profile history, newest first, as one tab of the history section shows it:
/// the unread tab only the unread items, the other the whole history. Each item carries its
/// document's title and type name.
/// </summary>
public class GetProfileHistoryQueryViewHandler(SectionCache sectionCache, IDocumentDataService documentDataService, IUserService userService)
    : QueryHandler<GetProfileHistoryQueryViewDTO>
{
    public override async Task<object> ExecuteAsync(GetProfileHistoryQueryViewDTO request, CancellationToken ct)
    {
        var user = userService.User;
        var sections = await sectionCache.Get(user.AggregatedProfile, ct);
        var tab = sections.Single(x => x.Id == WellKnownSection.ProfileHistory.Id).Tabs.SingleOrDefault(x => x.Id == request.TabId)
                  ?? throw new ValidationException($"Вкладка {request.TabId} не найдена в истории");

        var items = await ProfileHistoryStorage.Search(user.RealEmployeeId, tab.Id == WellKnownSection.ProfileHistory.UnreadHistoryTabId, request.Skip, request.Count, ct);
        var titles = new Dictionary<Guid, string>();
        foreach (var documentId in items.Select(x => x.DocumentId).Distinct())
        {
            titles[documentId] = (await documentDataService.Get(documentId))?.Title;
        }

        return items.Select(x => new ProfileHistoryItemViewDTO
        {
            Id = x.Id,
            DocumentId = x.DocumentId,
            Date = x.Date,
            Number = x.Number,
            SubTitle = x.Subtitle,
            Type = x.DocumentType?.Name ?? x.Type,
            Title = titles[x.DocumentId],
            IsRead = x.IsRead != false
        }).ToList();
    }
}
