/*
 * Builds the tag view DTO of document details for the given profile.
 */
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View
{
    public interface ITagViewService
    {
        DocumentTagsViewDTO GetTags(DocumentDetails details, Profile profile);
    }
}
