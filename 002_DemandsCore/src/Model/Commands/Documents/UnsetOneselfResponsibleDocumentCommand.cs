using System.Collections.Generic;

using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда отказ от себя, как ответственного
	/// </summary>
	public class UnsetOneselfResponsibleDocumentCommand :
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
		/// <value>Может равняться <c>null</c></value>
		public string Comment { get; set; }

		/// <summary>
		/// Удаляемые делегирования
		/// </summary>
		public List<ImplementationDelegation> RemovedDelegations { get; set; }

		/// <summary>
		/// Starts with an empty removal list, so giving up responsibility without removing
		/// delegations still enumerates safely.
		/// </summary>
		public UnsetOneselfResponsibleDocumentCommand()
		{
			RemovedDelegations = new List<ImplementationDelegation>();
		}
	}
}
