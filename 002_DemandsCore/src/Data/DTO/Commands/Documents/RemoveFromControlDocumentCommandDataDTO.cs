/*
 * Carries the data for RemoveFromControlDocumentCommand: the control seat being removed. With no
 * constructor of its own, the seat is null until set.
 */
using System.ComponentModel.DataAnnotations;
using System.Security.Authentication;
using Demands.Common;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public sealed class RemoveFromControlDocumentCommandDataDTO : DocumentCommandDataDTO<RemoveFromControlDocumentCommand>
    {
        #region " Properties "

        public DocumentControlSeatDataDTO RemovedControlSeat { get; set; }
        #endregion
    }
}
