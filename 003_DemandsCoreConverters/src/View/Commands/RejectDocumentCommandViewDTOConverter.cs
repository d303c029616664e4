/*
 * Maps any DTO type derived from RejectDocumentCommandViewDTO onto the one RejectDocumentCommand,
 * so a single converter serves every such DTO subtype.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters.View;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class RejectDocumentCommandViewDTOConverter<TRejectCommandViewDTO> : DocumentCommandViewDTOConverter<RejectDocumentCommand, TRejectCommandViewDTO> where TRejectCommandViewDTO : RejectDocumentCommandViewDTO
    {
        protected override void ConfigureFromDTO(IMappingExpression<TRejectCommandViewDTO, RejectDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // ScratchList is excluded, so AutoMapper never fills it from the DTO.
            config.ForMember(x => x.ScratchList, x => x.Ignore());
        }
    }
}
