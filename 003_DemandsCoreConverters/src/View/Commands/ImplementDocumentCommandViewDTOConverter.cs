/*
 * Maps ImplementDocumentCommand to and from any view DTO derived from
 * ImplementDocumentCommandViewDTO, so each DTO subtype shares one set of rules. The rules are
 * layered over the base document-command mapping.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Solo.Toolbox.Extensions;

namespace Demands.Core.Converters.View.Commands
{
    public class ImplementDocumentCommandViewDTOConverter<TImplementCommandViewDTO> : DocumentCommandViewDTOConverter<ImplementDocumentCommand, TImplementCommandViewDTO>
        where TImplementCommandViewDTO : ImplementDocumentCommandViewDTO
    {
        protected override void ConfigureFromDTO(IMappingExpression<TImplementCommandViewDTO, ImplementDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // The lists of started slots are never taken from the DTO and are left as the command
            // holds them.
            config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
            config.ForMember(x => x.StartedVerificationSlots, x => x.Ignore());
            // Slot is copied only when the DTO carries one. A null Slot in the DTO leaves the
            // command's Slot untouched instead of clearing it.
            config.ForMember(x => x.Slot, x => x.PreCondition(s => s.Slot != null));
        }

        protected override void ConfigureToDTO(IMappingExpression<ImplementDocumentCommand, TImplementCommandViewDTO> config)
        {
            base.ConfigureToDTO(config);

            // AttachScannedDocumentCommand is not produced when mapping toward the view.
            config.ForMember(x => x.AttachScannedDocumentCommand, x => x.Ignore());
        }
    }
}
