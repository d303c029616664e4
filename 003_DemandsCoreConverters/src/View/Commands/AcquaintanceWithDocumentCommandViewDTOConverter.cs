/*
 * Maps an acquaintance-with-document command to its view DTO on top of the shared document-command
 * mapping. The DTO's four nested command members are ignored, so AutoMapper never tries to fill
 * them from the command.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands;

public class AcquaintanceWithDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<AcquaintanceWithDocumentCommand, AcquaintanceWithDocumentCommandViewDTO>
{
  protected override void ConfigureToDTO(IMappingExpression<AcquaintanceWithDocumentCommand, AcquaintanceWithDocumentCommandViewDTO> config)
  {
    base.ConfigureToDTO(config);

    config
      .ForMember(x => x.SendToAcquaintanceCommand, x => x.Ignore())
      .ForMember(x => x.SetOneselfImplementorCommand, x => x.Ignore())
      .ForMember(x => x.SetResponsiblesCommand, x => x.Ignore())
      .ForMember(x => x.ImplementCommand, x => x.Ignore());
  }
}
