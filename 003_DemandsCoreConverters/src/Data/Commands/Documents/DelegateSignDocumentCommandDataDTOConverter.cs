using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class DelegateSignDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<DelegateSignDocumentCommand, DelegateSignDocumentCommandDataDTO>
{
	/// <summary>
	/// Builds both directions in one map: the signer goes out as its identifier and comes back
	/// through Organization.GetAppointment.
	/// </summary>
	public override void Configure(MapperConfigurationExpression config)
	{
		config.CreateMap<DelegateSignDocumentCommand, DelegateSignDocumentCommandDataDTO>()
			.ForMember(x => x.SignerAppointmentId, x => x.MapFrom((c, _) => c.Signer.Id))
			.ReverseMap()
			.ForMember(x => x.Signer, x => x.MapFrom((c, _) => Organization.GetAppointment(c.SignerAppointmentId)));
	}

	protected override void ConfigureToDTO(IMappingExpression<DelegateSignDocumentCommand, DelegateSignDocumentCommandDataDTO> config)
	{
		base.ConfigureToDTO(config);

		// The signer must not be null here, because its Id is read without a null check.
		config.ForMember(x => x.SignerAppointmentId, x => x.MapFrom((c, _) => c.Signer.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DelegateSignDocumentCommandDataDTO, DelegateSignDocumentCommand> config)
	{
		base.ConfigureFromDTO(config);

		// This direction rebuilds the signer with ToAppointment rather than GetAppointment.
		config.ForMember(x => x.Signer, x => x.MapFrom((c, _) => Organization.ToAppointment(c.SignerAppointmentId)));
	}
}
