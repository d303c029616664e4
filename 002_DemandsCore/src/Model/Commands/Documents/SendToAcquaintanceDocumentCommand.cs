using System.Collections.Generic;

using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда отправить документ на ознакомление
	/// </summary>
	public sealed class SendToAcquaintanceDocumentCommand :
		DocumentCommand,
		IStartAcquiantanceCommand
	{
		/// <summary>
		/// Выбранный слот согласования
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public ApprovementSlot Slot { get; set; }

		/// <summary>
		/// Назначения на ознакомление
		/// </summary>
		public List<Appointment> AcquaintanceAppointments { get; set; }

		/// <summary>
		/// Комментарий
		/// </summary>
		public string Comment { get; set; }

		/// <summary>
		/// Начатые слоты ознакомления
		/// </summary>
		public List<AcquaintanceSlot> StartedAcquaintanceSlots { get; set; }

		/// <summary>
		/// Both lists start empty so started acquaintance slots can be added directly. Slot is left
		/// null, which its own remark allows.
		/// </summary>
		public SendToAcquaintanceDocumentCommand()
		{
			AcquaintanceAppointments = new List<Appointment>();
			StartedAcquaintanceSlots = new List<AcquaintanceSlot>();
		}
	}
}
