using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;

namespace Demands.Services;

public partial class DocumentMiscService
{
	/// <summary>
	/// The first profile (in the caller's order) that takes part in the document itself: it is the
	/// author's profile, or its appointment is the author's or a member of one of the document's
	/// slot lists (approval, preapproval, acquaintance, implementation, verification, empowerment).
	/// Null when none does; the caller then looks through the profiles' view scopes.
	/// </summary>
	protected virtual Profile SelectProfile(Document document, IReadOnlyList<Profile> orderedProfiles)
	{
		var participants = document.GetAllListHolders().Select(x => x.Id).ToHashSet();

		return orderedProfiles.FirstOrDefault(x => x.Id == document.AuthorProfile?.Id || participants.Contains(x.Appointment.Id));
	}
}
