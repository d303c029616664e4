using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда начать ввод в делопроизводство
	/// </summary>
	public class SendToCoordinationDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Координатор документа
		/// </summary>
		public Appointment Coordinator { get; set; }

		/// <summary>
		/// Список затрат
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public ScratchList ScratchList { get; set; }

		/// <summary>
		/// Новый слот полномочия
		/// </summary>
		public EmpowermentSlot NewSlot { get; set; }
	}
}
