using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Tags;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Tags;

/// <summary>
/// Takes the employee's own tag off a document (the system's tags and other employees' stay) and
/// returns the document's tags as he sees them.
/// </summary>
public class RemoveTagCommandViewHandler(IUserService userService, IDocumentService documentService, ITagViewService tagViewService)
    : CommandHandler<RemoveTagCommandViewDTO>
{
    public override async Task<object> ExecuteAsync(RemoveTagCommandViewDTO request, CancellationToken ct)
    {
        var user = userService.User;
        user.SetOperationProfile(request.ProfileId);
        var document = await documentService.Get(request.DocumentId) ?? throw new DocumentNotFoundException();
        var profile = document.GetProfileAndEnsureAccess(user);

        var tag = (request.TagId is { } tagId ? await TagStorage.Get(tagId) : null)
                  ?? throw new EntityNotFoundException("Метка не найдена");
        if (tag.DocumentId != document.Id || tag.HolderType != HolderType.Employee || tag.HolderId != profile.Employee.Id)
        {
            throw new ValidationException("Снять можно только свою метку");
        }

        TagStorage.Delete(tag);
        await ChangeStorage.SaveChanges();

        return tagViewService.GetTags(await documentService.GetDetails(document.Id), profile);
    }
}
