/*
 * Carries the data for RequestDeadlinePostponementDocumentCommand: an implementation slot, an
 * implementation delegation, a proposed new deadline and a comment.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Security.Claims;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;
using Demands.Common;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class RequestDeadlinePostponementDocumentCommandDataDTO : DocumentCommandDataDTO<RequestDeadlinePostponementDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO ImplementationSlot { get; set; }

        //null-представитель
        public ImplementationDelegationDataDTO ImplementationDelegation { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so if a caller never sets it the value is
        /// DateTime.MinValue rather than null.
        /// </summary>
        public DateTime NewDeadline { get; set; }

        public string Comment { get; set; }
        #endregion

        public RequestDeadlinePostponementDocumentCommandDataDTO() : base()
        {
        }

    }

}
