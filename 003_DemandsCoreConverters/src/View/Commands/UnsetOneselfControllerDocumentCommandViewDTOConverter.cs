/*
 * Maps the unset-oneself-controller command to and from its view DTO. Going out, the command's
 * seat becomes SeatId and TaskId. Coming back, the seat is looked up again in the document passed
 * through the mapping context.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.View.Commands;

/// <summary>
/// Конвертер представления доменной команды <see cref="UnsetOneselfControllerDocumentCommand"/> в отображение
/// </summary>
public class UnsetOneselfControllerDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<UnsetOneselfControllerDocumentCommand, UnsetOneselfControllerDocumentCommandViewDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<UnsetOneselfControllerDocumentCommand, UnsetOneselfControllerDocumentCommandViewDTO> config)
	{
		base.ConfigureToDTO(config);
		// The null-conditional gives a null TaskId when the seat has no implementation task. Seat
		// itself is read without a null check.
		config.ForMember(x => x.TaskId, x => x.MapFrom((c, _) => c.Seat.ImplementationTask?.Id));
		config.ForMember(x => x.SeatId, x => x.MapFrom((c, _) => c.Seat.Id));
	}

	/// <summary>
	/// The caller must put the Document in the context items under "Document". Single throws when
	/// none, or more than one, of the document's control seats has the SeatId.
	/// </summary>
	protected override void ConfigureFromDTO(IMappingExpression<UnsetOneselfControllerDocumentCommandViewDTO, UnsetOneselfControllerDocumentCommand> config)
	{
		base.ConfigureFromDTO(config);
		// The seat is the document's seat of SeatId.
		config.ForMember(x => x.Seat, x => x.MapFrom((c, _, _, context) => ((Document)context.Items["Document"]).ImplementationControl.Single(s => s.Id == c.SeatId)));
	}
}
