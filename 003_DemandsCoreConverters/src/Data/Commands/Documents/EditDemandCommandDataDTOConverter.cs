/*
 * Binds the shared edit-document mapping to the plain edit-document command and its data DTO.
 */
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class EditDemandCommandDataDTOConverter 
    : EditBaseDocumentCommandDataDTOConverter<EditDocumentCommand, EditDocumentCommandDataDTO>;
