/*
 * Maps send-to-preapprovement commands to and from their data DTOs, adding two steps on top of the
 * base document-command mapping. Each preapprover is stored by appointment Id, and the model's
 * organization appointment is looked up again when the DTO is read back. After a whole command is
 * read back, the parent links of the added and removed preapprovement slots are rebuilt from the
 * parent Ids held in the DTO.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;


namespace Demands.Core.Converters.Data.Commands.Documents;

public class SendToPreapprovementDocumentCommandDataDTOConverter :
    DocumentCommandDataDTOConverter<SendToPreapprovementDocumentCommand, SendToPreapprovementDocumentCommandDataDTO>
{
    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);
        
        // The forward map writes the appointment Id after mapping, and the reverse map resolves
        // that Id to an appointment after mapping.
        config.CreateMap<SendToPreapprovementDocumentCommand.Preapprover, SendToPreapprovementDocumentCommandDataDTO.PreapproverDataDTO>()
            .AfterMap(AfterConvertTo)
            .ReverseMap()
            .AfterMap(AfterConvertFrom);
    }

    protected override void ConfigureFromDTO(IMappingExpression<SendToPreapprovementDocumentCommandDataDTO, SendToPreapprovementDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);

        // Parent links are set only after the rest of the command is mapped, because they are
        // looked up in entity.ApprovementSlot, which must already be filled.
        config.AfterMap(AfterConvertFrom);
    }
    
    public void AfterConvertFrom(SendToPreapprovementDocumentCommandDataDTO dataDTO, SendToPreapprovementDocumentCommand entity)
    {
        // ToDictionary throws if two slot DTOs share an Id, so the added and removed lists must
        // not hold different slots with the same Id.
        var slotsDataDTOMap = dataDTO.AddedPreapprovementSlots.Union(dataDTO.RemovedPreapprovementSlots).ToDictionary(x => x.Id);
        
        entity.AddedPreapprovementSlots.Union(entity.RemovedPreapprovementSlots).ForEach(slot => {
            // This throws if a mapped slot has no DTO with the same Id.
            var slotDataDTO = slotsDataDTOMap[slot.Id];
            // The parent must be exactly one existing preapprovement of the approvement slot, or
            // Single throws; a slot with no ParentId gets a null parent.
            slot.Parent = slotDataDTO.ParentId.HasValue ?
                entity.ApprovementSlot.Preapprovement.Single(x => x.Id == slotDataDTO.ParentId
                .Value) : null;
        });
    }
    
    public void AfterConvertFrom(SendToPreapprovementDocumentCommandDataDTO.PreapproverDataDTO dataDTO, SendToPreapprovementDocumentCommand.Preapprover entity)
    {
        entity.Appointment = Organization.GetAppointment(dataDTO.AppointmentId);
    }
    
    public void AfterConvertTo(SendToPreapprovementDocumentCommand.Preapprover entity, SendToPreapprovementDocumentCommandDataDTO.PreapproverDataDTO dataDTO)
    {
        dataDTO.AppointmentId = entity.Appointment.Id;
    }
}
