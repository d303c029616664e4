namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда отказ от себя контроллером
	/// </summary>
	public class UnsetOneselfControllerDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Контрольный слот поручения
		/// </summary>
		public ImplementationControlSeat Seat { get; set; }

		/// <summary>
		/// Комментарий
		/// </summary>
		/// <value>Может равняться <c>null</c></value>
		public string Comment { get; set; }
	}
}
