/*
 * Maps MarkAsReadyForImplementDocumentCommand to and from any DTO derived from
 * MarkAsReadyForImplementDocumentCommandViewDTO, so each DTO subtype shares one set of rules. The
 * rules are added after the base document-command rules in each direction.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class MarkAsReadyForImplementDocumentCommandViewDTOConverter<TMarkAsReadyForImplementCommandViewDTO> : DocumentCommandViewDTOConverter<MarkAsReadyForImplementDocumentCommand, TMarkAsReadyForImplementCommandViewDTO>
       where TMarkAsReadyForImplementCommandViewDTO : MarkAsReadyForImplementDocumentCommandViewDTO
    {
        protected override void ConfigureFromDTO(IMappingExpression<TMarkAsReadyForImplementCommandViewDTO, MarkAsReadyForImplementDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // RemovedDelegations is never filled from the DTO.
            config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
        }
        protected override void ConfigureToDTO(IMappingExpression<MarkAsReadyForImplementDocumentCommand, TMarkAsReadyForImplementCommandViewDTO> config)
        {
            base.ConfigureToDTO(config);

            // AttachScannedDocumentOrderCommand is left unmapped when the command is shown in the
            // view.
            config.ForMember(x => x.AttachScannedDocumentOrderCommand, x => x.Ignore());
        }
    }
}
