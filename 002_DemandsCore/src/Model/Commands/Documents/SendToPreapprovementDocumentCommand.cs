using System.Collections.Generic;

using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда отправить документ на предварительное согласование
	/// </summary>
	/// <seealso cref="Demands.Core.Model.Commands.Documents.DocumentCommand" />
	public class SendToPreapprovementDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Выбранный слот согласования
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public ApprovementSlot ApprovementSlot { get; set; }

		/// <summary>
		/// Предварительно согласующие
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public List<Preapprover> Preapprovers { get; set; }

		/// <summary>
		/// Добавленные слоты предварительного согласования
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public List<PreapprovementSlot> AddedPreapprovementSlots { get; set; }

		/// <summary>
		/// Удаленные слоты предварительного согласования
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public List<PreapprovementSlot> RemovedPreapprovementSlots { get; set; }

		/// <summary>
		/// The lists start empty even though the remarks allow null. A caller that assigns null
		/// replaces them, so readers must still handle null.
		/// </summary>
		public SendToPreapprovementDocumentCommand()
		{
			Preapprovers = new List<Preapprover>();
			AddedPreapprovementSlots = new List<PreapprovementSlot>();
			RemovedPreapprovementSlots = new List<PreapprovementSlot>();
		}

		/// <summary>
		/// One preapprover pairs an appointment with an optional comment for that person.
		/// </summary>
		public class Preapprover
		{
			public Appointment Appointment { get; set; }

			public string Comment { get; set; }
		}
	}
}
