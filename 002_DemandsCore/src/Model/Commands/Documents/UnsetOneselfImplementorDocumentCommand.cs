using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда отказ от своего слота поручения
	/// </summary>
	public class UnsetOneselfImplementorDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Слот
		/// </summary>
		public ImplementationSlot Slot { get; set; }

		/// <summary>
		/// Коментарий
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public string Comment { get; set; }
	}
}
