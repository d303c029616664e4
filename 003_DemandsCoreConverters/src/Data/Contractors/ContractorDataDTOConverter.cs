using AutoMapper;
using Demands.Core.Data.DTO.Contractors;
using Demands.Core.Model.Contractors;

namespace Demands.Core.Converters.Data.Contractors;

/// <summary>
/// A contractor stored in full (the contractor fields keep it so, not only its id): its names and
/// codes, address, contacts, representatives and bank accounts, all by name.
/// </summary>
public class ContractorDataDTOConverter : AutomapperDataDTOConverter<Contractor, ContractorDataDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);

		config.CreateMap<ContractorAddress, ContractorAddressDataDTO>().ReverseMap();
		config.CreateMap<ContractorContact, ContractorContactDataDTO>().ReverseMap();
		config.CreateMap<ContractorRepresentative, ContractorRepresentativeDataDTO>().ReverseMap();
		config.CreateMap<ContractorBankAccount, ContractorBankAccountDataDTO>().ReverseMap();
		config.CreateMap<ContractorBank, ContractorBankDataDTO>().ReverseMap();
	}
}
