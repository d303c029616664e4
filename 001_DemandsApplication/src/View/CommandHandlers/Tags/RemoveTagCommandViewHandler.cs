/*
 * Resolves the document and the acting profile, loads the tag by id, and refuses it unless it is
 * an employee-held tag of this document and of the profile's employee. It then snapshots the tag
 * list, deletes the tag, saves and schedules a tokens-changed job. The reloaded details feed both
 * the counter update and the returned view.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Tags;
using Demands.Core.Data.API;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Jobs;
using Demands.Services.Public;

namespace Demands.Application.View.CommandHandlers.Tags;

/// <summary>
/// Takes the employee's own tag off a document (the system's tags and other employees' stay) and
/// returns the document's tags as he sees them.
/// </summary>
public class RemoveTagCommandViewHandler(IUserService userService, IDocumentService documentService, ITagViewService tagViewService, ICounterUpdateService counterUpdateService,
    IJobService jobService)
    : CommandHandler<RemoveTagCommandViewDTO>
{
    public override async Task<object> ExecuteAsync(RemoveTagCommandViewDTO request, CancellationToken ct)
    {
        var user = userService.User;
        user.SetOperationProfile(request.ProfileId);
        var document = await documentService.Get(request.DocumentId) ?? throw new DocumentNotFoundException();
        var profile = document.GetProfileAndEnsureAccess(user);

        // A null TagId skips the lookup and raises the same not-found exception as an unknown id.
        var tag = (request.TagId is { } tagId ? await TagStorage.Get(tagId) : null)
                  ?? throw new EntityNotFoundException("Метка не найдена");
        // Every one of the three conditions must hold; failing any one of them raises
        // ValidationException.
        if (tag.DocumentId != document.Id || tag.HolderType != HolderType.Employee || tag.HolderId != profile.Employee.Id)
        {
            throw new ValidationException("Снять можно только свою метку");
        }

        // This list is captured before Delete, so OnTagsChanged receives the list that still holds
        // the removed tag.
        var before = (await documentService.GetDetails(document.Id)).Tags.Select(x => x.ToDataDTO()).ToList();
        TagStorage.Delete(tag);
        await ChangeStorage.SaveChanges();
        // The document's tags are among its search tokens.
        PendingJobs.AddDocumentTokensChangedJob(document);
        await jobService.SchedulePendingJobs();

        var details = await documentService.GetDetails(document.Id);
        counterUpdateService.OnTagsChanged(document.Id, before, details.Tags.Select(x => x.ToDataDTO()));
        return tagViewService.GetTags(details, profile);
    }
}
