using System;
using System.Collections.Generic;

using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда взятия своего слота поручения
	/// </summary>
	public class SetOneselfImplementorDocumentCommand :
		DocumentCommand,
		IStartImplementationCommand
	{
		/// <summary>
		/// Коментарий
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public string Comment { get; set; }

		/// <summary>
		/// Deadline
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public DateTime? Deadline { get; set; }

		/// <summary>
		/// Новый слот исполнения поручения
		/// </summary>
		public ImplementationSlot NewImplementationSlot { get; set; }

		/// <summary>
		/// Начатые слоты исполнения поручения
		/// </summary>
		public List<ImplementationSlot> StartedImplementationSlots { get; set; }

		/// <summary>
		/// Started slots start empty. NewImplementationSlot and Deadline stay null until they are
		/// assigned.
		/// </summary>
		public SetOneselfImplementorDocumentCommand()
		{
			StartedImplementationSlots = new List<ImplementationSlot>();
		}
	}
}
