/*
 * Configures both mapping directions for a deadline-postponement request. Each direction keeps the
 * base rules and maps ImplementationSlot explicitly, and the command-to-DTO side also skips
 * DecisionMaker.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Converters.View;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
	public class RequestDeadlinePostponementDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<RequestDeadlinePostponementDocumentCommand, RequestDeadlinePostponementDocumentCommandViewDTO>
	{
		protected override void ConfigureFromDTO(IMappingExpression<RequestDeadlinePostponementDocumentCommandViewDTO, RequestDeadlinePostponementDocumentCommand> config)
		{
			base.ConfigureFromDTO(config);
			// ImplementationSlot is copied straight across: a null slot on the DTO stays null on
			// the command, since the ?? null fallback yields the same value.
			config
				.ForMember(x => x.ImplementationSlot, opts => opts.MapFrom(x => x.ImplementationSlot ?? null))
			;
		}

		protected override void ConfigureToDTO(IMappingExpression<RequestDeadlinePostponementDocumentCommand, RequestDeadlinePostponementDocumentCommandViewDTO> config)
		{
			base.ConfigureToDTO(config);
			// DecisionMaker on the DTO is left unmapped, so it is not filled from the command.
			config
				.ForMember(x =>x.ImplementationSlot, opts => opts.MapFrom(x => x.ImplementationSlot ?? null))
				.ForMember(x => x.DecisionMaker, x => x.Ignore())
			;
		}
	}
}
