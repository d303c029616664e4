using System;

using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда
	/// </summary>
	public class SetOneselfResponsibleDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Слот
		/// </summary>
		public ImplementationSlot Slot { get; set; }

		/// <summary>
		/// Делегирование дающего полномочия
		/// </summary>
		public ImplementationDelegation GranterDelegation { get; set; }

		/// <summary>
		/// Комментарий
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// Срок
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public DateTime? Deadline { get; set; }

		/// <summary>
		/// Новый слот поручения
		/// </summary>
		public ImplementationDelegation NewDelegation { get; set; }
	}
}
