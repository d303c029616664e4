using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Tags;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View
{
    /// <summary>
    /// The system's tags of a document and the tags its employee put on it are visible to a
    /// profile; the employee's own tags can be removed, and a tag can always be added.
    /// </summary>
    public class TagViewService : ITagViewService
    {
        public DocumentTagsViewDTO GetTags(DocumentDetails details, Profile profile)
        {
            var tags = details.Tags
                .Where(x => x.HolderType == HolderType.System || x.HolderId == profile.Employee.Id)
                .OrderBy(x => x.Text)
                .Select(x => new TagViewDTO
                {
                    Id = x.Id,
                    Text = x.Text,
                    DocumentId = x.DocumentId,
                    CanEdit = x.HolderType == HolderType.Employee
                })
                .ToList();

            return new DocumentTagsViewDTO
            {
                Values = tags,
                AddTagCommand = new AddTagCommandViewDTO { DocumentId = details.Id, ProfileId = profile.Id },
                RemoveTagCommand = tags.Any(x => x.CanEdit) ? new RemoveTagCommandViewDTO { DocumentId = details.Id, ProfileId = profile.Id } : null
            };
        }
    }
}
