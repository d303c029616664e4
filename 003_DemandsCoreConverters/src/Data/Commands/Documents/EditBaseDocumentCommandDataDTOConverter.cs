/*
 * Maps edit-document commands to and from their data DTOs, and document approvers to and from
 * theirs. On the way out, the document type becomes its id, custom fields are converted for that
 * type, and the tasks held by implementors are gathered into one distinct list. On the way in,
 * implementors are taken from the DTO or built from appointment ids, and the type is looked up by
 * id. An after-map step then gives each implementor its task back by task id.
 */
using System.Linq.Expressions;
using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Services.Types;

namespace Demands.Core.Converters.Data.Commands.Documents;

public abstract class EditBaseDocumentCommandDataDTOConverter<TCommand, TDataDTO> 
    : DocumentCommandDataDTOConverter<TCommand, TDataDTO>
    where TCommand : EditBaseDocumentCommand
    where TDataDTO : EditBaseDemandCommandDataDTO<TCommand>
{
    #region Dependencies

    private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

    private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

    #endregion
    protected override void ConfigureToDTO(IMappingExpression<TCommand, TDataDTO> config)
    {
        base.ConfigureToDTO(config);
        // Outgoing DTOs carry only the Implementors list; the ids list is read only by
        // GetImplementors on the way back.
        config.ForMember(x => x.ImplementorsIds, x => x.Ignore());
        config.ForMember(x => x.DocumentTypeId, x => x.MapFrom((c, _) => c.DocumentType.Id));
        config.ForMember(x => x.ImplementationTasks, x => x.MapFrom(GetImplementationTasks));
        config.ForMember(x => x.CustomFields, x => x.MapFrom((c, _) => DocumentFieldService.ConvertToDataDTO(c.DocumentType.Id, c.CustomFields)));
    }

    protected override void ConfigureFromDTO(IMappingExpression<TDataDTO, TCommand> config)
    {
        base.ConfigureFromDTO(config);

        config.ForMember(x => x.Implementors, x => x.MapFrom(GetImplementors))
            .ForMember(x => x.DocumentType, x => x.MapFrom((c, _) => DocumentTypeProvider.GetType(c.DocumentTypeId)))
            .ForMember(x => x.CustomFields, x => x.MapFrom((c, _) => DocumentFieldService.ConvertFromDataDTO(c.DocumentTypeId, c.CustomFields)))
            .AfterMap(SetDocumentImplementorsTasks)
            ;

    }

    /// <summary>
    /// Keeps the DTO's own implementors when any exist or when no ids are given. Otherwise it makes
    /// one implementor per id with a fresh Guid: ids [a, b] give two implementors with appointments
    /// a and b and no task.
    /// </summary>
    private static List<DocumentImplementorDataDTO> GetImplementors(TDataDTO dto, TCommand a)
    {
        if (dto.Implementors.IsNotEmpty() || dto.ImplementorsIds.IsEmpty())
        {
            return dto.Implementors;
        }

        return dto.ImplementorsIds.Select(
                x => new DocumentImplementorDataDTO { Id = Guid.NewGuid(), AppointmentId = x })
            .ToList();
    }

    private static IEnumerable<ImplementationTask> GetImplementationTasks(TCommand command, TDataDTO a)
    {
        // Null tasks are dropped, and a task shared by several implementors is kept once:
        // implementors on T1, T1 and none give [T1].
        return command.Implementors.Select(x => x.Task).Where(x => x is not null).DistinctBy(x => x.Id);
    }

    private static void SetDocumentImplementorsTasks(TDataDTO dto, TCommand command)
    {
        // This runs after the members are mapped, so command.Implementors is already filled.
        // Duplicate task ids here would make ToDictionary throw.
        var taskById = dto.ImplementationTasks
            .Select(x => x.FromDataDTO())
            .ToDictionary(x => x.Id);
        if (taskById.IsEmpty())
        {
            return;
        }

        // Pairs DTO and command implementors by Id and points each one at the task named by its
        // TaskId, so implementors that share a task share one instance. A TaskId missing from the
        // task list throws.
        dto.Implementors
            .Where(x => x.TaskId.HasValue)
            .Join(command.Implementors, x => x.Id, y => y.Id, (implementorDto, implementor) => (implementorDto, implementor))
            .ForEach(x => x.implementor.Task = taskById[x.implementorDto.TaskId!.Value]);
    }

}

/// <summary>
/// An approver of the edit commands and blueprints: the appointment by id, looked up again on load.
/// One map for every command that carries approvers.
/// </summary>
public class DocumentApproverDataDTOConverter : AutomapperDataDTOConverter<DocumentApprover, DocumentApproverDataDTO>
{
    protected override void ConfigureToDTO(IMappingExpression<DocumentApprover, DocumentApproverDataDTO> config)
    {
        base.ConfigureToDTO(config);

        config.ForMember(x => x.AppointmentId, x => x.MapFrom((r, _) => r.Appointment.Id));
    }

    protected override void ConfigureFromDTO(IMappingExpression<DocumentApproverDataDTO, DocumentApprover> config)
    {
        base.ConfigureFromDTO(config);

        config.ForMember(x => x.Appointment, x => x.MapFrom((r, _) => r.AppointmentId.ToAppointment()));
        // Whether the screen may change the approver is decided anew, not stored.
        config.ForMember(x => x.IsOrderReadOnly, x => x.Ignore());
        config.ForMember(x => x.IsReadOnly, x => x.Ignore());
    }
}
