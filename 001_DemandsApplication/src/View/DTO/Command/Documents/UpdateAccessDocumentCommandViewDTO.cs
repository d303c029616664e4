/*
 * View form of a document access update. It lists the editable accessors together with the
 * accessors being added and removed.
 */
using System.Collections.Generic;
using Demands.Core.Model.Commands.Documents;
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO.Command.Documents
{
	public sealed class UpdateAccessDocumentCommandViewDTO : DocumentCommandViewDTO<UpdateAccessDocumentCommand>
	{
		public List<EmployeeDetailsViewDTO> EditableAccessors { get; set; }

		public List<EmployeeDetailsViewDTO> AddedAccessors { get; set; }

		public List<EmployeeDetailsViewDTO> RemovedAccessors { get; set; }

		/// <summary>
		/// All three lists start empty, so a freshly created DTO exposes empty lists rather than
		/// nulls.
		/// </summary>
		public UpdateAccessDocumentCommandViewDTO()
		{
			EditableAccessors = new List<EmployeeDetailsViewDTO>();
			AddedAccessors = new List<EmployeeDetailsViewDTO>();
			RemovedAccessors = new List<EmployeeDetailsViewDTO>();
		}
	}
}
