using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;
using SetResponsiblesDocumentCommand = Demands.Core.Model.Commands.Documents.SetResponsiblesDocumentCommand;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class SetResponsiblesDemandCommandApiDTOConverter :
        DocumentCommandApiDTOConverter<SetResponsiblesDocumentCommand, SetResponsiblesDemandCommandApiDTO>
    {
        public override void Configure(MapperConfigurationExpression config)
        {
            base.Configure(config);

            // In the reverse direction, OrgUnit and Appointment are resolved from their ids, and the
            // ids are not unflattened into new objects; AfterConvertFrom then runs once both are set.
            config.CreateMap<SetResponsiblesDocumentCommand.Responsible, SetResponsiblesDemandCommandApiDTO.ResponsibleApiDTO>()
                .ForMember(x => x.AppointmentId, x => x.MapFrom((c, _) => c.Appointment?.Id))
                .ForMember(x => x.OrgUnitId, x => x.MapFrom((c, _) => c.OrgUnit?.Id))
                .ForMember(x => x.AllowAssignOneself, x => x.Ignore())
                .ReverseMap()
                .ForMember(x => x.OrgUnit, x => x.MapFrom((c, _) => c.OrgUnitId.ToOrgUnit()))
                .ForMember(x => x.Appointment, x => x.MapFrom((c, _) => c.AppointmentId.ToAppointment()))
                .ForPath(x => x.OrgUnit.Id, x => x.Ignore())
                .ForPath(x => x.Appointment.Id, x => x.Ignore())
                .AfterMap(AfterConvertFrom);
        }

        protected override void ConfigureFromDTO(IMappingExpression<SetResponsiblesDemandCommandApiDTO, SetResponsiblesDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // Delegation fields are not part of the API form and stay unset on commands built from
            // it.
            config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
            config.ForMember(x => x.IsAutoDelegation, x => x.Ignore());
            config.ForMember(x => x.NewDelegations, x => x.Ignore());
            // The slot and the granter's delegation are the caller's ones the action offers.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
            config.ForMember(x => x.GranterDelegation, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.GranterDelegation));
            // The API form does not ask to take the new delegations in work at once.
            config.ForMember(x => x.AutoImplement, x => x.Ignore());
        }

        private void AfterConvertFrom(SetResponsiblesDemandCommandApiDTO.ResponsibleApiDTO dto, SetResponsiblesDocumentCommand.Responsible responsible)
        {
            // With AllowAssignOneself, the responsible becomes the appointment's operation org
            // unit and the appointment is dropped. This expects Appointment to be non-null, so
            // AppointmentId must be sent along with the flag.
            if (dto.AllowAssignOneself)
            {
                responsible.OrgUnit = responsible.Appointment.OperationOrgUnit;
                responsible.Appointment = null;
            }
        }
    }
}
