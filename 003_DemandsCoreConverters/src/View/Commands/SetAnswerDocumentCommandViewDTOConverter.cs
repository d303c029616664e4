/*
 * Maps the set-answer command to its view DTO and back, converting the answer only on the way out
 * to the screen.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model.Commands.Documents;
using Demands.Services.Extensions;


namespace Demands.Core.Converters.View.Commands;

public class
    SetAnswerDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<SetAnswerDocumentCommand,
        SetAnswerDocumentCommandViewDTO>
{

    protected override void ConfigureToDTO(IMappingExpression<SetAnswerDocumentCommand,
        SetAnswerDocumentCommandViewDTO> config)
    {
        base.ConfigureToDTO(config);
        // The null-conditional call turns a null answer into a null DTO Answer; otherwise ToInfo
        // supplies the view form.
        config.ForMember(x => x.Answer, x => x.MapFrom((c, _) => c.Answer?.ToInfo()));
    }

    protected override void ConfigureFromDTO(IMappingExpression<SetAnswerDocumentCommandViewDTO,
        SetAnswerDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        // The DTO's answer is not mapped back onto the command.
        config.ForMember(x =>x.Answer, x => x.Ignore());
    }

}
