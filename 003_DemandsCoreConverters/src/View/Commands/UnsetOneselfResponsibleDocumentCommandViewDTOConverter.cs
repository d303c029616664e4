/*
 * Maps the unset-oneself-responsible view DTO back to its domain command using the shared
 * document-command mapping, with no extra outgoing rules.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands;

/// <summary>
/// Конвертер представления доменной команды <see cref="UnsetOneselfResponsibleDocumentCommand"/> в отображение
/// </summary>
public class UnsetOneselfResponsibleDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<UnsetOneselfResponsibleDocumentCommand, UnsetOneselfResponsibleDocumentCommandViewDTO>
{
	protected override void ConfigureFromDTO(IMappingExpression<UnsetOneselfResponsibleDocumentCommandViewDTO, UnsetOneselfResponsibleDocumentCommand> config)
	{
		base.ConfigureFromDTO(config);
		// RemovedDelegations is not filled from the DTO, so the command keeps whatever value it
		// gets when it is constructed.
		config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
	}
}
