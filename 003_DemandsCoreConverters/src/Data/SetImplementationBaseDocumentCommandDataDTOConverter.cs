/*
 * Maps commands that assign implementors with tasks. Writing collects the implementors' tasks into
 * one list, one entry per id. Reading lets AutoMapper build the command first, then an after-map
 * step reattaches each implementor's task from that list by id.
 */
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Core.Converters.Data.Commands;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.Data;

public class
	SetImplementationBaseDocumentCommandDataDTOConverter<TCommand, TDataDTO> :
	DocumentCommandDataDTOConverter<TCommand, TDataDTO>
	where TCommand : SetImplementationBaseDocumentCommand
	where TDataDTO : SetImplementationBaseDocumentCommandDataDTO<TCommand>
{
	protected override void ConfigureToDTO(IMappingExpression<TCommand, TDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.ImplementationTasks, x => x.MapFrom(GetImplementationTasks));
	}

	protected override void ConfigureFromDTO(IMappingExpression<TDataDTO, TCommand> config)
	{
		base.ConfigureFromDTO(config);

		config.AfterMap(SetDocumentImplementorsTasks);
	}

	/// <summary>
	/// Implementors without a task are skipped. A task shared by several implementors is kept once.
	/// </summary>
	private static IEnumerable<ImplementationTask> GetImplementationTasks(TCommand command, TDataDTO _) =>
		command.Implementors
			.Select(x => x.Task)
			.Where(x => x is not null)
			.DistinctBy(x => x.Id);

	private static void SetDocumentImplementorsTasks(TDataDTO dto, TCommand command)
	{
		var taskById = dto.ImplementationTasks
			.Select(x => x.FromDataDTO())
			.ToDictionary(x => x.Id);

		if (taskById.IsEmpty())
		{
			return;
		}

		// Only implementors present on both sides with the same id are paired. A task id absent
		// from the list throws.
		dto.Implementors
			.Where(x => x.TaskId is not null)
			.Join(command.Implementors,
				x => x.Id,
				y => y.Id,
				(implementorDto, implementor) => (implementorDto, implementor))
			.ForEach(x => x.implementor.Task = taskById[x.implementorDto.TaskId.Value]);
	}
}
