/*
 * Adds no rules of its own: mapping between the register command and its DTO comes wholly from the
 * save-base converter it inherits.
 */
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core;
using Demands.Core.Converters.View;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
    public class RegisterDocumentCommandViewDTOConverter : SaveBaseDocumentCommandViewDTOConverter<RegisterDocumentCommand, RegisterDocumentCommandViewDTO>
    { }
}
