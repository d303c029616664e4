using System.Collections.Generic;

using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда начать согласование документа
	/// </summary>
	public abstract class SendToApprovementBaseDocumentCommand :
		DocumentCommand,
		IStartApprovementCommand,
		IStartImplementationCommand,
		IEndApprovementCommand,
		IEndImplementationCommand
	{
		/// <summary>
		/// Начатые слоты согласования
		/// </summary>
		public List<ApprovementSlot> StartedApprovementSlots { get; set; }

		/// <summary>
		/// Начатые слоты поручения
		/// </summary>
		public List<ImplementationSlot> StartedImplementationSlots { get; set; }

		/// <summary>
		/// Started approval and implementation slots start as empty lists, so a command that starts
		/// nothing still enumerates cleanly.
		/// </summary>
		protected SendToApprovementBaseDocumentCommand()
		{
			StartedApprovementSlots = new List<ApprovementSlot>();
			StartedImplementationSlots = new List<ImplementationSlot>();
		}
	}
}
