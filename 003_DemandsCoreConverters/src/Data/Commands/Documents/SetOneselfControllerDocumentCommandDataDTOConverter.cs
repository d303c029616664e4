/*
 * Maps set-oneself-controller commands to and from their DTOs. Toward the DTO, the Slot member is
 * left unset. From the DTO, the command's task comes either from the DTO's own task or from a task
 * built out of its slot.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.WellKnown;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Core.Data.DTO;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class SetOneselfControllerDocumentCommandDataDTOConverter :
    DocumentCommandDataDTOConverter<SetOneselfControllerDocumentCommand, SetOneselfControllerDocumentCommandDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<SetOneselfControllerDocumentCommand, SetOneselfControllerDocumentCommandDataDTO> config)
    {
        base.ConfigureToDTO(config);

        // A DTO made from a command gets no Slot value, so any task it carries is in Task alone.
        config.ForMember(x => x.Slot,
            x => x.Ignore());
    }

    protected override void ConfigureFromDTO(IMappingExpression<SetOneselfControllerDocumentCommandDataDTO, SetOneselfControllerDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);

        // The custom resolver below picks the task source in place of a plain member copy.
        config.ForMember(x => x.Task,
            x => x.MapFrom(GetTask));
    }

    /// <summary>
    /// Задача может быть передана двумя способами:<br/>
    /// 1) напрямую свойством Task<br/>
    /// 2) путем конвертации в задачу сущности, переданной в свойстве Slot.<br/>
    /// Итоговый идентификатор задачи будет однозначно вычисляться по идентификатору исходной сущности.
    /// </summary>
    private ImplementationTaskDataDTO GetTask(SetOneselfControllerDocumentCommandDataDTO dto, SetOneselfControllerDocumentCommand command)
    {
        // An explicit task takes priority, and any Slot is then ignored.
        if(dto.Task != null)
        {
            return dto.Task;
        }

        if(dto.Slot == null)
        {
            // If the DTO has neither a task nor a slot, the command's Task is null.
            return null;
        }

        // The new task copies the slot's title, text, attachments, deadline and number, and its Id
        // comes from the slot Id combined with a fixed well-known value.
        return new() {
            Id = dto.Slot.Id.Xor(WellKnown.ImplementationTaskXorId),
            Title = dto.Slot.Title,
            Text = dto.Slot.Text,
            Attachments = dto.Slot.Attachments,
            Deadline = dto.Slot.Deadline,
            Number = dto.Slot.Number,
        };
    }
}
