/*
 * Maps the give-back-sign view DTO onto its domain command with the shared document-command rules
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
    public class GiveBackSignDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<GiveBackSignDocumentCommand, GiveBackSignDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<GiveBackSignDocumentCommandViewDTO, GiveBackSignDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // Ignore keeps ReturnedDelegation out of the map, so the DTO never supplies the
            // returned delegation.
            config.ForMember(x => x.ReturnedDelegation, x => x.Ignore());
        }
    }
}
