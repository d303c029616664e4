/*
 * Adds AutoMapper mappings for the set-request document command on top of the base
 * document-command mappings. Toward the view DTO, the command's Request is sent as its ToInfo()
 * form. Mapping back from the DTO never copies the command's Request.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services.Extensions;

namespace Demands.Core.Converters.View.Commands
{
    public class SetRequestDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<SetRequestDocumentCommand, SetRequestDocumentCommandViewDTO>
    {
        protected override void ConfigureToDTO(AutoMapper.IMappingExpression<SetRequestDocumentCommand, SetRequestDocumentCommandViewDTO> config)
        {
            base.ConfigureToDTO(config);
            // The null-conditional call gives a null Request on the DTO when the command has none,
            // instead of calling ToInfo on null.
            config.ForMember(x => x.Request, e => e.MapFrom((c, _) => c.Request?.ToInfo()));
        }

        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<SetRequestDocumentCommandViewDTO, SetRequestDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.Request, x => x.Ignore());
        }


    }
}
