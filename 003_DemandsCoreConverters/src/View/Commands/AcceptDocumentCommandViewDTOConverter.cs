/*
 * Sets up AutoMapper mappings both ways between AcceptDocumentCommand and its view DTO, on top of
 * the shared document-command mapping. Going to the DTO, the signature flag comes from the slot
 * (null when there is no slot) and suggested comments start as an empty array. The procuration and
 * nested command members are left unmapped. Coming back, the procuration is rebuilt from the
 * chosen id, and the started slot lists and scratch list are ignored.
 */
using System;

using AutoMapper;

using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands;

public class AcceptDocumentCommandViewDTOConverter<TAcceptCommandViewDTO> : DocumentCommandViewDTOConverter<AcceptDocumentCommand, TAcceptCommandViewDTO>
  where TAcceptCommandViewDTO : AcceptDocumentCommandViewDTO
{
  protected override void ConfigureToDTO(IMappingExpression<AcceptDocumentCommand, TAcceptCommandViewDTO> config)
  {
    base.ConfigureToDTO(config);

    config
      .ForMember(x => x.DigitalSignatureRequired, x => x.MapFrom((s, _) => s.Slot?.DigitalSignatureRequired))
      .ForMember(x => x.SuggestedComments, x => x.MapFrom((_, _) => Array.Empty<string>()))
      // The power of attorney is chosen on the screen and only comes back with the command.
      .ForMember(x => x.Procuration, x => x.Ignore())
      .ForMember(x => x.AddToControlCommand, x => x.Ignore())
      .ForMember(x => x.TakeInWorkCommand, x => x.Ignore())
      .ForMember(x => x.SetResponsiblesCommand, x => x.Ignore());
  }

  protected override void ConfigureFromDTO(IMappingExpression<TAcceptCommandViewDTO, AcceptDocumentCommand> config)
  {
    base.ConfigureFromDTO(config);

    config
      .ForMember(x => x.Procuration, x => x.MapFrom(GetProcuration))
      .ForMember(x => x.StartedApprovementSlots, x => x.Ignore())
      .ForMember(x => x.StartedImplementationSlots, x => x.Ignore())
      .ForMember(x => x.ScratchList, x => x.Ignore());
  }

  Procuration GetProcuration(TAcceptCommandViewDTO dto, AcceptDocumentCommand a)
  {
    // Only the DTO's procuration Id is read; with nothing chosen the command gets a null
    // procuration.
    if (dto.Procuration != null)
      return Organization.ToProcuration(dto.Procuration.Id);

    return null;
  }
}
