using AutoMapper;
using Demands.Application.View.DTO.OrgGroups;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services.Search;

namespace Demands.Core.Converters.View.OrgGroups
{
    /// <summary>
    /// A group of appointments as the screen shows it (a responsible chosen by group, the group
    /// autocomplete): its names, type, components and the component types it may still take; back
    /// from the screen it is the stored group of that id (none where the screen sent none).
    /// </summary>
    public class OrgGroupViewDTOConverter : AutomapperViewDTOConverter<OrgGroup, OrgGroupViewDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            base.Configure(config);

            config.CreateMap<OrgGroupComponent, OrgGroupComponentViewDTO>();
        }

        protected override void ConfigureFromDTO(IMappingExpression<OrgGroupViewDTO, OrgGroup> config)
        {
            config.ConvertUsing((x, _) => x == null ? null : x.Id.ToOrgGroup());
        }
    }

    /// <summary>
    /// A token of a group's component, its id as text; back from the screen the id is read as a
    /// number and the definition looked up by name among the known ones.
    /// </summary>
    public class OrgTokenViewDTOConverter : AutomapperViewDTOConverter<OrgToken, OrgTokenViewDTO>
    {
        private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<OrgToken, OrgTokenViewDTO> config)
        {
            config.ForMember(x => x.Id, x => x.MapFrom(c => c.Id.ToString()));
        }

        protected override void ConfigureFromDTO(IMappingExpression<OrgTokenViewDTO, OrgToken> config)
        {
            config.ConvertUsing((x, _) => new OrgToken(long.Parse(x.Id), TokenDefinitions.Get(x.Definition.Name), x.IsNegative, x.Text));
        }
    }
}
