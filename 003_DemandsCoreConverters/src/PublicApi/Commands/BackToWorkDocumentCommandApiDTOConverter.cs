/*
 * Converts the back-to-work command to and from its public API form. The slot is filled from the
 * action's offer to the caller, which Blank looks up.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class BackToWorkDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<BackToWorkDocumentCommand, BackToWorkDocumentCommandApiDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<BackToWorkDocumentCommandApiDTO, BackToWorkDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // Revoked slots are not in the API form and are left unset.
            config.ForMember(x => x.RevokedSlots, x => x.Ignore());
            // The slot is the caller's one the action offers; the API form carries no comment.
            config.ForMember(x => x.Slot, x => x.MapFrom((c, _, _, ctx) => Blank(c, ctx)?.Slot));
            config.ForMember(x => x.Comment, x => x.Ignore());
        }
    }
}
