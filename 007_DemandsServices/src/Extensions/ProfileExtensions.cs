using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;
using Demands.Services.Triggers;

namespace Demands.Services.Extensions;

public static class ProfileExtensions
{
    public static HashSet<Guid> GetHolders(this Profile self)
    {
        // ToHashSet copies the scope, so adding to it below does not change the profile context.
        var holders = ProfileContexts.For(self).ViewDemandScope.ToHashSet();
        holders.Add(self.Id); // Добавляем для правильной работы хранимой процедуры

        return holders;
    }

    /// <summary>
    /// Removed documents report "not found" rather than "no permission", so their existence is not
    /// revealed.
    /// </summary>
    public static void EnsureAccess(this Profile profile, Document document)
    {
        if (document.State == DocumentState.Removed)
        {
            throw new DocumentNotFoundException();
        }

        if (!CanAccess(profile, document))
        {
            throw new LackPermissionException();
        }
    }

    /// <summary>
    /// Keeps the profiles that pass the predicate; when any is dropped, the reason is added to
    /// reasons (once). The result is a list, so reading it again adds nothing more.
    /// </summary>
    public static List<Profile> FilterWithReason(this IEnumerable<Profile> self, Func<Profile, bool> predicate, List<string> reasons, string reason)
    {
        var profiles = self.ToList();
        var kept = profiles.Where(predicate).ToList();
        if (kept.Count < profiles.Count && !reasons.Contains(reason))
        {
            reasons.Add(reason);
        }

        return kept;
    }

    public static bool CanAccess(this Profile profile, Document document)
    {
        // _Никто_ не видит удалённые документы.
        if (document.State == DocumentState.Removed)
        {
            return false;
        }

        // Access is granted when at least one document holder id is shared with the profile's
        // holder set, which includes the profile's own id.
        return document.GetHolders().Select(x => x.Id)
            .Intersect(profile.GetHolders())
            .Any();
    }
}
