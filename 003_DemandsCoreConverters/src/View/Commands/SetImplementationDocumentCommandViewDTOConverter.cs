/*
 * Binds the set-implementation base converter to SetImplementationDocumentCommand, leaves the view
 * DTO type open to any type deriving from SetImplementationDocumentCommandViewDTO, and adds no
 * mapping rules of its own.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class SetImplementationDocumentCommandViewDTOConverter<
        TSetImplementationCommandViewDTO
    >
        : SetImplementationBaseDocumentCommandViewDTOConverter<
            SetImplementationDocumentCommand,
            TSetImplementationCommandViewDTO
        >
        where TSetImplementationCommandViewDTO : SetImplementationDocumentCommandViewDTO;
}
