/*
 * Carries the data for SetDeadlineDocumentCommand: an implementation slot, an implementation
 * delegation and the new deadline.
 */
using System;
using System.Security.Authentication;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetDeadlineDocumentCommandDataDTO : DocumentCommandDataDTO<SetDeadlineDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO ImplementationSlot { get; set; }

        //null-представитель
        public ImplementationDelegationDataDTO ImplementationDelegation { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so leaving it unset gives DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime NewDeadline { get; set; }
        #endregion
    }
}
