using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды привязки скана документа
    /// </summary>
    public class AttachScannedDocumentOrderCommandDataDTO : DocumentCommandDataDTO<AttachScannedDocumentCommand>
	{
		/// <summary>
		/// Сканированный файл
		/// </summary>
		public AttachmentDataDTO ScannedDocument { get; set; }
	}
}
