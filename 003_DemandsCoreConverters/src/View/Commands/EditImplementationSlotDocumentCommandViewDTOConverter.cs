/*
 * Maps the edit-implementation-slot command view DTO back onto its domain command with the shared
 * document-command rules.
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
    public class EditImplementationSlotDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<EditImplementationSlotDocumentCommand, EditImplementationSlotDocumentCommandViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<EditImplementationSlotDocumentCommandViewDTO, EditImplementationSlotDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // Ignore leaves BeforeEditSlot unfilled by the map, so it never takes a value from the
            // DTO.
            config.ForMember(x => x.BeforeEditSlot, x => x.Ignore());
        }
    }
}
