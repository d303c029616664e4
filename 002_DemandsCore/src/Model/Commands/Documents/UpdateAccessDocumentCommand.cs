using System.Collections.Generic;

using Demands.Core.Model.Organization;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда добавления прав на доступ к документу
	/// </summary>
	public sealed class UpdateAccessDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Сотрудники, которым выдается доступ
		/// </summary>
		/// <value>Не может равняться <c>null</c></value>
		public List<Employee> Accessors { get; set; }

		/// <summary>
		/// Добавляемые права на доступ к документу
		/// </summary>
		public List<DocumentAccessPermission> AddedAccessPermissions { get; set; }

		/// <summary>
		/// Удаляемые права на доступ к документу
		/// </summary>
		public List<DocumentAccessPermission> RemovedAccessPermissions { get; set; }

		/// <summary>
		/// All three lists start empty, which keeps the non-null promise made for Accessors. That
		/// promise holds only as long as callers do not assign null.
		/// </summary>
		public UpdateAccessDocumentCommand()
		{
			Accessors = new List<Employee>();
			AddedAccessPermissions = new List<DocumentAccessPermission>();
			RemovedAccessPermissions = new List<DocumentAccessPermission>();
		}
	}
}
