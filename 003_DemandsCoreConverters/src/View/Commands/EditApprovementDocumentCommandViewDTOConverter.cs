/*
 * Maps the edit-approvement command and its view DTO using only the inherited document-command
 * rules, adding none of its own.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.View.Commands
{
	public class EditApprovementDocumentCommandViewDTOConverter 
		: DocumentCommandViewDTOConverter<EditApprovementDocumentCommand, EditApprovementDocumentCommandViewDTO>
	{
	}
}
