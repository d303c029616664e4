using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда взятия слота в работу
	/// </summary>
	public sealed class TakeInWorkDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Слот в работу
		/// </summary>
		public ImplementationSlot Slot { get; set; }
	}
}
