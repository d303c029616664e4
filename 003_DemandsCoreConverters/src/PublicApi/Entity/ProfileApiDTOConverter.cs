using AutoMapper;
using Demands.DTO.Employee;
using ProfileModel = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// A profile goes out with its employees and appointment by id and its display name.
    /// </summary>
    public class ProfileApiDTOConverter : AutomapperApiDTOConverter<ProfileModel, ProfileApiDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<ProfileModel, ProfileApiDTO> config)
        {
            config.ForMember(x => x.Name, x => x.MapFrom(p => p.ToString()));
        }
    }
}
