/*
 * Concrete edit form for EditDocumentCommand. It adds nothing to the shared edit-base fields.
 */
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents;

public sealed class EditDocumentCommandViewDTO : EditBaseDocumentCommandViewDTO<EditDocumentCommand>
{
}
