using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;

namespace Demands.Services.Extensions;

public static class DocumentDelegationExtensions
{
    /// <summary>
    /// Personal profiles of the granters whose unsigned empowerments delegate the command type to
    /// the receiver profile, each once.
    /// </summary>
    public static List<Profile> GetDelegationGranterProfiles<TCommand>(this Document self, Profile receiverProfile)
    {
        return self.Empowerment
            .Where(x => !x.IsSigned())
            .Select(x => x.CreateDelegationIfPossible<TCommand>(receiverProfile))
            .Where(x => x != null)
            .Select(x => x.CreateGranterProfile())
            .Distinct()
            .ToList();
    }

    /// <summary>
    /// Holder ids of every profile in the aggregated profile, each once.
    /// </summary>
    public static List<Guid> GetHolders(this AggregatedProfile self)
    {
        return self.Profiles.SelectMany(x => x.GetHolders()).Distinct().ToList();
    }
}
