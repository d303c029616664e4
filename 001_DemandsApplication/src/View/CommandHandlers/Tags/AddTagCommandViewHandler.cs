/*
 * Validates and trims the tag text, resolves the document and the acting profile, and adds the tag
 * only if this employee has no tag with the same text there. A real addition is followed by a
 * save, a tokens-changed job, a reload of the details and a counter update fed with the before and
 * after lists. The result is always built from the newest details held.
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
/// Puts the employee's own tag on a document he has access to (a tag he already put there is not
/// doubled) and returns the document's tags as he sees them.
/// </summary>
public class AddTagCommandViewHandler(IUserService userService, IDocumentService documentService, ITagViewService tagViewService, ICounterUpdateService counterUpdateService,
    IJobService jobService)
    : CommandHandler<AddTagCommandViewDTO>
{
    public override async Task<object> ExecuteAsync(AddTagCommandViewDTO request, CancellationToken ct)
    {
        // The text is trimmed before both the emptiness check and the duplicate check, which
        // ignores case, so " Urgent " matches an existing "urgent".
        var text = request.Text?.Trim();
        if (string.IsNullOrEmpty(text))
        {
            throw new ValidationException("Метка не может быть пустой");
        }

        var user = userService.User;
        // The operation profile comes from the request and is set before the access check below.
        user.SetOperationProfile(request.ProfileId);
        var document = await documentService.Get(request.DocumentId) ?? throw new DocumentNotFoundException();
        var profile = document.GetProfileAndEnsureAccess(user);

        var details = await documentService.GetDetails(document.Id);
        if (!details.Tags.Any(x => x.HolderType == HolderType.Employee && x.HolderId == profile.Employee.Id && string.Equals(x.Text, text, StringComparison.OrdinalIgnoreCase)))
        {
            // This snapshot is taken before the tag is created, so OnTagsChanged can compare the
            // old list with the new one.
            var before = details.Tags.Select(x => x.ToDataDTO()).ToList();
            TagStorage.Create(new Tag { Id = Guid.NewGuid(), Text = text, HolderId = profile.Employee.Id, HolderType = HolderType.Employee, DocumentId = document.Id });
            await ChangeStorage.SaveChanges();
            // The document's tags are among its search tokens.
            PendingJobs.AddDocumentTokensChangedJob(document);
            await jobService.SchedulePendingJobs();
            // The details are read again after the save, so both the counter update and the
            // returned tags include the new tag.
            details = await documentService.GetDetails(document.Id);
            counterUpdateService.OnTagsChanged(document.Id, before, details.Tags.Select(x => x.ToDataDTO()));
        }

        return tagViewService.GetTags(details, profile);
    }
}
