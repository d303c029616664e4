/*
 * Sets up the AutoMapper map from the take-in-work document command to its view DTO, on top of the
 * shared document-command mapping.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands;

/// <summary>
/// Конвертер представления доменной команды <see cref="TakeInWorkDocumentCommand"/> в отображение
/// </summary>
public class TakeInWorkDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<TakeInWorkDocumentCommand, TakeInWorkDocumentCommandViewDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<TakeInWorkDocumentCommand, TakeInWorkDocumentCommandViewDTO> config)
	{
		base.ConfigureToDTO(config);
		// These four follow-up command members of the DTO are excluded from this map, so
		// AutoMapper neither sets them from the command nor reports them as unmapped.
		config.ForMember(x => x.SetResponsiblesCommand, x => x.Ignore());
		config.ForMember(x => x.AcquaintanceWithCommand, x => x.Ignore());
		config.ForMember(x => x.ImplementCommand, x => x.Ignore());
		config.ForMember(x => x.InsistOnImplementing, x => x.Ignore());
	}
}
