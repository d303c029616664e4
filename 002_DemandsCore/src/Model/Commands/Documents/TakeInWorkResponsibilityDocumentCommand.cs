using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда взять распоряжение в работу
	/// </summary>
	public class TakeInWorkResponsibilityDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Слот поручения
		/// </summary>
		public ImplementationSlot Slot { get; set; }

		/// <summary>
		/// Распределение в слоте
		/// </summary>
		public ImplementationDelegation Delegation { get; set; }
	}
}
