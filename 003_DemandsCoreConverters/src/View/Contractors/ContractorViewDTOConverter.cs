using AutoMapper;
using Demands.Application.View.DTO.Contractors;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Extensions;
using Demands.Services;

namespace Demands.Core.Converters.View.Contractors
{
    /// <summary>
    /// A contractor as the screen shows it (the contractor autocomplete, contractor fields): its
    /// names and codes, its address also as one line, its contacts and representatives, and whether
    /// the catalog lacks it as it is (entered or edited by hand). Back from the screen it is made
    /// again from what the screen sent.
    /// </summary>
    public class ContractorViewDTOConverter : AutomapperViewDTOConverter<Contractor, ContractorViewDTO>
    {
        private static ICatalogService<Contractor> Contractors => Service<ICatalogService<Contractor>>.GetInstance();

        public override void Configure(MapperConfigurationExpression config)
        {
            base.Configure(config);

            config.CreateMap<ContractorAddress, ContractorAddressViewDTO>().ReverseMap();
            config.CreateMap<ContractorContact, ContractorContactViewDTO>().ReverseMap();
            config.CreateMap<ContractorRepresentative, ContractorRepresentativeViewDTO>().ReverseMap();
        }

        protected override void ConfigureToDTO(IMappingExpression<Contractor, ContractorViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.AddressDisplayString, x => x.MapFrom(c => c.Address.ToDisplayString()));
            config.ForMember(x => x.IsNew, x => x.MapFrom((c, _) => Contractors.IsNewOrEdited(c)));
        }

        protected override void ConfigureFromDTO(IMappingExpression<ContractorViewDTO, Contractor> config)
        {
            config.ConstructUsing(x => new Contractor(x.Id));
            config.ForMember(x => x.ModelId, x => x.Ignore());
        }
    }
}
