using System.Collections.Generic;

using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда сверки слотов исполнения поручений с делегированиями документа
	/// </summary>
	public class VerifyDocumentCommand :
		DocumentCommand,
		IStartImplementationCommand,
		IEndImplementationCommand
	{
		/// <summary>
		/// Слоты исполнения поручений документа
		/// </summary>
		public List<ImplementationSlot> Slots { get; set; } = new List<ImplementationSlot>();

		/// <summary>
		/// Начатые слоты исполнения поручений документа
		/// </summary>
		public List<ImplementationSlot> StartedImplementationSlots { get; } =
			new List<ImplementationSlot>();

		/// <summary>
		/// Комментарий
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public string Comment { get; set; }
	}
}
