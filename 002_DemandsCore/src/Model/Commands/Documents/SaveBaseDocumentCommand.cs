using System.Collections.Generic;

using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда сохранения документа в неотправленном состоянии
	/// </summary>
	public abstract class SaveBaseDocumentCommand :
		DocumentCommand,
		IStartImplementationCommand,
		IStartApprovementCommand,
		IEndApprovementCommand,
		IStartAcquiantanceCommand,
		IEndImplementationCommand
	{
		/// <summary>
		/// Начатые слоты согласования
		/// </summary>
		public List<ApprovementSlot> StartedApprovementSlots { get; }

		/// <summary>
		/// Начатые слоты ознакомления
		/// </summary>
		public List<AcquaintanceSlot> StartedAcquaintanceSlots { get; set; }

		/// <summary>
		/// Начатые слоты поручения
		/// </summary>
		public List<ImplementationSlot> StartedImplementationSlots { get; set; }

		/// <summary>
		/// Every list starts empty, never null, so handlers can add started slots and enumerate
		/// them without null checks. StartedApprovementSlots has no setter, so this is its only
		/// assignment.
		/// </summary>
		protected SaveBaseDocumentCommand()
		{
			StartedApprovementSlots = new List<ApprovementSlot>();
			StartedAcquaintanceSlots = new List<AcquaintanceSlot>();
			StartedImplementationSlots = new List<ImplementationSlot>();
		}
	}
}
