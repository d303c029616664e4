using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Profiles
{
    /// <summary>
    /// Профиль, агрегирующий разные типы роли.
    /// </summary>
    public class AggregatedProfile : Entity
    {
        /// <summary>
        /// Takes the main profile's id, so aggregates built on the same main profile are equal.
        /// </summary>
        public AggregatedProfile(Profile mainProfile, IEnumerable<Profile> aggregatedProfiles)
        {
            Id = mainProfile.Id;
            MainProfile = mainProfile;
            Profiles = aggregatedProfiles.ToList();
        }

        /// <summary>
        /// Профиль который имеем в виду. Т.е. поручили на основу профиля.
        /// </summary>
        public Profile MainProfile { get; }

        /// <summary>
        /// Агрегированные профили.
        /// </summary>
        public IReadOnlyCollection<Profile> Profiles { get; }

        /// <summary>
        /// Equality by id only, that is, by main profile.
        /// </summary>
        public override bool Equals(object? obj)
        {
            return obj is AggregatedProfile other && other.Id == this.Id;
        }

        public override int GetHashCode() => Id.GetHashCode();
    }
}
