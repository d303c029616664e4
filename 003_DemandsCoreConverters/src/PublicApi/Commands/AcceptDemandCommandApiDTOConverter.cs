/*
 * Sets how an accept-demand API DTO becomes an AcceptDocumentCommand. The base command mapping is
 * applied first. Slot lists, procuration, the digital signature fields, the scratch list and the
 * comment are then ignored, so they keep whatever the command sets itself and cannot come from the
 * DTO.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.DTO;
using Demands.DTO.Command;
using Demands.Services;
using Demands.Core.Model.Organization;
using Demands.Services.Types;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class AcceptDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<AcceptDocumentCommand, AcceptDemandCommandApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<AcceptDemandCommandApiDTO, AcceptDocumentCommand> config)
        {
            // Runs first so that the member rules below override any the base sets for the same
            // members.
            base.ConfigureFromDTO(config);
            config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
            config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
            config.ForMember(x => x.Procuration, x => x.Ignore());
            config.ForMember(x => x.DigitalSignature, x => x.Ignore());
            config.ForMember(x => x.DigitalSerialNumber, x => x.Ignore());
            config.ForMember(x => x.DigitallySignedFileId, x => x.Ignore());
            config.ForMember(x => x.ScratchList, x => x.Ignore());
            // The slot is the caller's one the action offers; the API form carries no comment.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
            config.ForMember(x => x.Comment, x => x.Ignore());
        }
    }
}
