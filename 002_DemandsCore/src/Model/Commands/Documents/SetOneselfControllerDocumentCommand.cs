using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда установка себя контроллером
	/// </summary>
	public class SetOneselfControllerDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Поручение
		/// </summary>
		public ImplementationTask Task { get; set; }

		/// <summary>
		/// Новый контрольный слот поручения
		/// </summary>
		public ImplementationControlSeat NewSeat { get; set; }
	}
}
