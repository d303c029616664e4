/*
 * Builds the add-implementation command from its view DTO using the inherited set-implementation
 * mapping. It adds one rule: the added implementation slots are ignored, so they are never taken
 * from the DTO.
 */
using AutoMapper;

using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands;

public class AddImplementationDocumentCommandViewDTOConverter<TAddImplementationDocumentCommandViewDTO> : SetImplementationBaseDocumentCommandViewDTOConverter<AddImplementationDocumentCommand, TAddImplementationDocumentCommandViewDTO>
  where TAddImplementationDocumentCommandViewDTO : AddImplementationDocumentCommandViewDTO
{
  protected override void ConfigureFromDTO(IMappingExpression<TAddImplementationDocumentCommandViewDTO, AddImplementationDocumentCommand> config)
  {
    // The inherited member rules are applied first; this override only adds the extra ignore.
    base.ConfigureFromDTO(config);

    config
      .ForMember(x => x.AddedImplementationSlots, x => x.Ignore());
  }
}
