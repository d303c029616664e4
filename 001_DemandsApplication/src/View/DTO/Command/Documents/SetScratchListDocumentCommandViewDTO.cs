/*
 * View form of a scratch-list update: the list identifier and the scratches it should contain,
 * each optionally linked to an attachment.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.OrgGroups;

namespace Demands.Application.View.DTO.Command.Documents
{
	public class SetScratchListDocumentCommandViewDTO : DocumentCommandViewDTO<SetScratchListDocumentCommand>
	{
		public Guid ListId { get; set; }

		public List<ScratchViewDTO> Scratches { get; set; }

		/// <summary>
		/// Initialising Scratches here means a freshly constructed DTO can be appended to without a
		/// null check.
		/// </summary>
		public SetScratchListDocumentCommandViewDTO()
		{
			Scratches = new List<ScratchViewDTO>();
		}

		public class ScratchViewDTO
		{
			public Guid Id { get; set; }

			public Guid? AttachmentId { get; set; }
		}
	}
}
