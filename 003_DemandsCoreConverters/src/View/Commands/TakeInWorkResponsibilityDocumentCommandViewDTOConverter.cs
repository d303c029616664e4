/*
 * Sets up the AutoMapper map from the take-in-work responsibility command to its view DTO, on top
 * of the shared document-command mapping, and leaves six follow-up members unmapped.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands;

/// <summary>
/// Конвертер представления доменной команды <see cref="TakeInWorkResponsibilityDocumentCommand"/> в отображение
/// </summary>
public class TakeInWorkResponsibilityDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<TakeInWorkResponsibilityDocumentCommand, TakeInWorkResponsibilityDocumentCommandViewDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<TakeInWorkResponsibilityDocumentCommand, TakeInWorkResponsibilityDocumentCommandViewDTO> config)
	{
		base.ConfigureToDTO(config);
		// Ignored members are not set from the command and are not reported as unmapped when the
		// configuration is validated. This map excludes two more members than the plain
		// take-in-work map.
		config.ForMember(x => x.SetResponsiblesCommand, x => x.Ignore());
		config.ForMember(x => x.AcquaintanceWithCommand, x => x.Ignore());
		config.ForMember(x => x.MarkAsReadyForImplementCommand, x => x.Ignore());
		config.ForMember(x => x.InsistOnMarkingAsReadyForImplement, x => x.Ignore());
		config.ForMember(x => x.ImplementCommand, x => x.Ignore());
		config.ForMember(x => x.InsistOnImplementing, x => x.Ignore());
	}
}
