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
    /// again from what the screen sent, with the catalog's bank accounts.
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
            // The screen does not carry the bank accounts: those of the catalog's contractor stay.
            config.ForMember(x => x.BankAccounts, x => x.MapFrom((c, _) => Contractors.Get(c.Id)?.BankAccounts.ToList() ?? []));
        }
    }

    /// <summary>
    /// A contractor with its bank accounts (the contractor details fields): as the screen shows any
    /// contractor, and back from the screen with the bank accounts the screen sent.
    /// </summary>
    public class ContractorDetailsViewDTOConverter : AutomapperViewDTOConverter<Contractor, ContractorDetailsViewDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            base.Configure(config);

            config.CreateMap<ContractorBankAccount, ContractorBankAccountViewDTO>().ReverseMap();
            config.CreateMap<ContractorBank, ContractorBankViewDTO>().ReverseMap();
        }

        protected override void ConfigureToDTO(IMappingExpression<Contractor, ContractorDetailsViewDTO> config)
        {
            config.IncludeBase<Contractor, ContractorViewDTO>();
        }

        protected override void ConfigureFromDTO(IMappingExpression<ContractorDetailsViewDTO, Contractor> config)
        {
            config.IncludeBase<ContractorViewDTO, Contractor>();
            config.ForMember(x => x.BankAccounts, x => x.MapFrom(c => c.BankAccounts));
        }
    }
}
