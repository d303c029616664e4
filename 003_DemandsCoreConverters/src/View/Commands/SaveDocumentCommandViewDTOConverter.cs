/*
 * Binds the save-document command and its view DTO to the shared save-type mapping rules
 * unchanged.
 */
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands;

public class SaveDocumentCommandViewDTOConverter :
    SaveBaseDocumentCommandViewDTOConverter<SaveDocumentCommand, SaveDocumentCommandViewDTO>;
