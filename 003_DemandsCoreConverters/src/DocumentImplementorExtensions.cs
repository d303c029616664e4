/*
 * Converts between flat implementor rows, one per implementor with its task, and task-shaped edit
 * DTOs that list all implementors under one task. Toward the DTOs, rows are grouped by task and
 * the shared fields come from each group's first row. Going back, every implementor in a DTO
 * becomes one row that carries the DTO's task, deadline, controllers and verifiers.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Converters
{
	internal static class DocumentImplementorExtensions
	{
		public static List<ImplementationTaskEditViewDTO> ToImplementationTaskEditViewDTOs(this IEnumerable<DocumentImplementor> self) =>
			self
				.Where(x => x.Task != null)
				.GroupBy(x => x.Task)
				.Select(x =>
				{
					var dto = x.Key.ToEditViewDTO();
					dto.Implementors = x.Select(i => i.ToViewDTO()).ToList();
					// Deadline, controllers and verifiers are read from the first row of the group
					// only, so differing values on later rows of the same task are dropped.
					var first = x.First();
					dto.Deadline = first.Deadline;
                    dto.Controllers = first.Controllers.Select(a => a.ToViewDTO()).ToList();
                    dto.Verifier = first.Verifier?.ToViewDTO();
                    dto.VerifierResponsible = first.VerifierResponsible?.ToViewDTO();
                    return dto;
				})
				.ToList();

		public static List<DocumentImplementor> ToDocumentImplementors(this IEnumerable<ImplementationTaskEditViewDTO> self)
		{
			var result = new List<DocumentImplementor>();
			foreach (var taskDto in self)
			{
				var task = taskDto.FromViewDTO();
				// The task and this controllers list are built once per DTO and shared by all of
				// its implementor rows, while the verifiers are converted again for each row.
				var controllers = taskDto.Controllers.Select(x => x.FromViewDTO()).ToList();
				taskDto.Implementors
					.Select(x => new DocumentImplementor
					{
						Id = x.Id,
						Appointment = x.Appointment?.FromViewDTO(),
						Deadline = taskDto.Deadline,
						Purpose = x.Purpose,
						Task = task,
						Controllers = controllers,
						Verifier = taskDto.Verifier?.FromViewDTO(),
						VerifierResponsible = taskDto.VerifierResponsible?.FromViewDTO(),
					})
					.ForEach(result.Add);
			}
			return result;
		}
	}
}
