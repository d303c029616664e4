/*
 * Maps the escalate-sign view DTO onto its domain command with the shared document-command rules
 * from the base converter.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands
{
    public class EscalateSignDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<EscalateSignDocumentCommand, EscalateSignDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<EscalateSignDocumentCommandViewDTO, EscalateSignDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // Ignore keeps NewDelegation out of the map, so the DTO never supplies the new
            // delegation.
            config.ForMember(x => x.NewDelegation, x => x.Ignore());
        }
    }
}
