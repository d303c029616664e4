/*
 * Builds badge DTOs for a profile's view of a document, either for an implementation slot or for
 * an implementation task.
 */
using System.Collections.Generic;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Application.View
{
    public interface IBadgesViewProvider
    {
        List<BadgeViewDTO> GetBadges(Document document, ImplementationSlot slot, Profile profile);
        List<BadgeViewDTO> GetBadges(Document document, ImplementationTask task, Profile profile);
    }
}
