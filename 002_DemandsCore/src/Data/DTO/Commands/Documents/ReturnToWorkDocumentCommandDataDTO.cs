/*
 * Carries the data for ReturnToWorkDocumentCommand: an implementation slot and a comment. With no
 * constructor, both stay null until assigned.
 */
using System.ComponentModel.DataAnnotations;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class ReturnToWorkDocumentCommandDataDTO : DocumentCommandDataDTO<ReturnToWorkDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }

        public string Comment { get; set; }
        #endregion
    }
}
