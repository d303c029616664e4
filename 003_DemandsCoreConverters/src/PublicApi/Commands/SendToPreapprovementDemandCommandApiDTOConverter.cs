/*
 * Configures the AutoMapper maps between the domain send-to-preapprovement command and its public
 * API DTO, on top of the base converter's shared document-command mappings. Configure adds a
 * two-way map for the preapprover entries. ConfigureFromDTO then adjusts how the API form becomes
 * a domain command.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.DTO.Command;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SendToPreapprovementDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<
        SendToPreapprovementDocumentCommand,
        SendToPreapprovementDemandCommandApiDTO
    >
    {
		public override void Configure(MapperConfigurationExpression config)
		{
            base.Configure(config);
            // Preapprovers travel as appointment ids. Outgoing, an entry's appointment is reduced
            // to its Id. ReverseMap builds the incoming map, where the id is passed to
            // Organization.ToAppointment.
            config.CreateMap<Demands.Core.Model.Commands.Documents.SendToPreapprovementDocumentCommand.Preapprover, Demands.DTO.Command.SendToPreapprovementDemandCommandApiDTO.PreapproverApiDTO>()
                .ForMember(x => x.AppointmentId, x => x.MapFrom((c, _) => c.Appointment.Id)).ReverseMap().ForMember(x => x.Appointment, x => x.MapFrom((c, _) => Organization.ToAppointment(c.AppointmentId)));
        }

        protected override void ConfigureFromDTO(IMappingExpression<SendToPreapprovementDemandCommandApiDTO, SendToPreapprovementDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // Slot additions and removals are not read from the DTO, so this mapping leaves them
            // unset.
            config.ForMember(x => x.AddedPreapprovementSlots, x => x.Ignore());
            config.ForMember(x => x.RemovedPreapprovementSlots, x => x.Ignore());
            // The approvement slot sent from is the caller's one the action offers.
            config.ForMember(x => x.ApprovementSlot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.ApprovementSlot));
        }
    }
}
