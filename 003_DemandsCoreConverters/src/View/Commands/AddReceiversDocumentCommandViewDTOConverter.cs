/*
 * Maps the add-receivers command to and from its view DTO, on top of the shared document-command
 * mapping. Toward the view, it adds the document's current receivers and the document's type. The
 * receivers are the owners of the document's receiver approvement slots. Coming back from the
 * view, both slot collections are left unmapped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;


namespace Demands.Core.Converters.View.Commands
{
	public class AddReceiversDocumentCommandViewDTOConverter 
		: DocumentCommandViewDTOConverter<AddReceiversDocumentCommand, AddReceiversDocumentCommandViewDTO>
	{
		protected override void ConfigureFromDTO( IMappingExpression<AddReceiversDocumentCommandViewDTO, AddReceiversDocumentCommand> config )
		{
			base.ConfigureFromDTO( config );

			// Ignoring these stops the mapper from filling the new and started slot lists from the
			// DTO.
			config.ForMember(x => x.NewApprovementSlots, x => x.Ignore());
			config.ForMember(x => x.StartedApprovementSlots, x => x.Ignore());
		}

		protected override void ConfigureToDTO( IMappingExpression<AddReceiversDocumentCommand, AddReceiversDocumentCommandViewDTO> config )
		{
			base.ConfigureToDTO( config );

			config.ForMember(x => x.ExistingReceivers, x => x
				.MapFrom(GetExistingReceivers));
			
			config.ForMember(x => x.DocumentType, x => x
				.MapFrom(GetDocumentType));
		}

		/// <summary>
		/// Returns an empty list, not null, when there is no document. Otherwise it returns one
		/// entry per receiver approvement slot, in slot order, so an owner holding two slots
		/// appears twice.
		/// </summary>
		private List<AppointmentViewDTO> GetExistingReceivers(AddReceiversDocumentCommand cmd, AddReceiversDocumentCommandViewDTO dto)
		{
			if (cmd.Document == null)
			{
				return new List<AppointmentViewDTO>();
			}

			return cmd.Document
				.GetReceiverApprovementSlots()
				.Select(x => x.Owner)
				.Select(x => x.ToViewDTO())
				.ToList();
		}

		/// <summary>
		/// Returns null rather than a type DTO when the command carries no document.
		/// </summary>
		private Application.View.DTO.DocumentTypeViewDTO GetDocumentType(AddReceiversDocumentCommand cmd, AddReceiversDocumentCommandViewDTO dto)
		{
			var doc = cmd.Document;

			if (doc == null)
			{
				return null;
			}

			return doc.Type.ToViewDTO();
		}
	}
}
