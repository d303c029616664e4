/*
 * Maps the set-responsible command between its domain and API forms, building on the shared
 * document-command mappings. The API form names the responsible by appointment id.
 * ConfigureFromDTO turns that id into an appointment, and ConfigureToDTO reads it back from the
 * appointment's Id.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.DTO.Command;
using Microsoft.Extensions.DependencyInjection;
using Demands.Core.Model.Signatures;



namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SetResponsibleDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<
        SetResponsibleDocumentCommand,
		SetResponsibleDemandCommandApiDTO
	>

	{
		protected override void ConfigureFromDTO(IMappingExpression<SetResponsibleDemandCommandApiDTO, SetResponsibleDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);
			// Delegation changes are not read from the DTO, so the mapping leaves NewDelegation
			// and RemovedDelegations unset.
			config.ForMember(x => x.NewDelegation, x => x.Ignore());
			config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
			// The raw id from the DTO goes straight to Organization.ToAppointment, and this
			// converter does no checking of its own.
			config.ForMember(x => x.Responsible, x => x.MapFrom((c, _) => Organization.ToAppointment(c.ResponsibleAppointmentId)));
			// The slot is the caller's one the action offers; the API form names the responsible
			// only, so the delegation's terms keep their defaults.
			config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
			config.ForMember(x => x.AllowImplement, x => x.Ignore());
			config.ForMember(x => x.AllowDelegateOnBehalfOfGranter, x => x.Ignore());
			config.ForMember(x => x.AllowAssignOneself, x => x.Ignore());
			config.ForMember(x => x.Comment, x => x.Ignore());
			config.ForMember(x => x.Deadline, x => x.Ignore());
		}

		protected override void ConfigureToDTO(IMappingExpression<SetResponsibleDocumentCommand, SetResponsibleDemandCommandApiDTO> config)
		{
			base.ConfigureToDTO(config);
			// The outgoing direction reduces the appointment to its Id, which is the same field
			// the incoming map reads.
			config.ForMember(x => x.ResponsibleAppointmentId, x => x.MapFrom((c, _) => c.Responsible.Id));
		}
	}
}
