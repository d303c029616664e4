using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    /// <summary>
    /// Представляет DTO команды возвращения документа на согласование.
    /// </summary>
    public class BackToCoordinationDocumentCommandDataDTO : DocumentCommandDataDTO<BackToCoordinationDocumentCommand>
    {
        /// <summary>
        /// Слот согласования.
        /// </summary>
        public EmpowermentSlotDataDTO Slot { get; set; }

        /// <summary>
        /// Комментарий.
        /// </summary>
        public string Comment { get; set; }
    }
}
