/*
 * Maps verify-command view DTOs back to VerifyDocumentCommand with the base command mapping,
 * leaving StartedImplementationSlots unmapped.
 */
using AutoMapper;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Services;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.View.Commands
{
    public class VerifyDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<VerifyDocumentCommand, VerifyDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<VerifyDocumentCommandViewDTO, VerifyDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);
            // Added after the base call so that it overrides any base rule for this member.
            config.ForMember(x => x.StartedImplementationSlots, x => x.Ignore());
        }
    }
}
