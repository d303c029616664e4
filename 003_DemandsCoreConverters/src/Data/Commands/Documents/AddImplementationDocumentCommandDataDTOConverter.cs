/*
 * Binds the add-implementation command and its DTO to the shared implementation-task mapping, with
 * no rules of its own.
 */
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class AddImplementationDocumentCommandDataDTOConverter :
	SetImplementationBaseDocumentCommandDataDTOConverter<AddImplementationDocumentCommand,
		AddImplementationDocumentCommandDataDTO>;
