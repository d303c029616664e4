/*
 * Maps the set-responsible document command to and from its view DTO through the base
 * document-command mappings. When the command is built from a DTO, NewDelegation and
 * RemovedDelegations are skipped, so the DTO never sets them.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands
{
    public class SetResponsibleDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<SetResponsibleDocumentCommand, SetResponsibleDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<SetResponsibleDocumentCommandViewDTO, SetResponsibleDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.NewDelegation, x => x.Ignore());
            config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
        }
    }
}
