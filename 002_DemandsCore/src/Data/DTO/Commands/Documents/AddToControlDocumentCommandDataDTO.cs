using Demands.Core.Model.Commands.Documents;


namespace Demands.Core.Data.DTO.Commands.Documents
{
	/// <summary>
	/// Описывает DTO команды постановки документа на контроль.
	/// </summary>
	public sealed class AddToControlDocumentCommandDataDTO : DocumentCommandDataDTO<AddToControlDocumentCommand>
	{
		/// <summary>
		/// Добавленное контрольное место.
		/// </summary>
		public DocumentControlSeatDataDTO AddedControlSeat { get; set; }
	}
}
