/*
 * Restricts revoking a multicast announcement to the author's appointment, and only while the
 * announcement is in Agreement and the profile has common permissions.
 */
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.MulticastAnnouncements
{
    public class RevokeMulticastAnnouncementAction : RevokeDocumentAction<MulticastAnnouncement>
    {
        protected override bool CanExecute(MulticastAnnouncement announcement, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.HasCommonPermissions))
                return false;

            // In with a single state acts as an equality check against Agreement.
            if (!announcement.State.In(DocumentState.Agreement))
                return false;

            return profile.Appointment == announcement.AuthorProfile.Appointment;
        }
    }
}
