/*
 * Command asking a decision maker to move an implementation deadline, carrying the implementation
 * slot, its delegation, the proposed date and a comment.
 */
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using System;

namespace Demands.Application.View.DTO.Command
{
    public class RequestDeadlinePostponementDocumentCommandViewDTO : DocumentCommandViewDTO<RequestDeadlinePostponementDocumentCommand>, IHaveComment
    {
        public ImplementationSlotViewDTO ImplementationSlot { get; set; }

        public ImplementationDelegationViewDTO ImplementationDelegation { get; set; }

        /// <summary>
        /// Not nullable, so an unset value reads as DateTime.MinValue rather than null.
        /// </summary>
        public DateTime NewDeadline { get; set; }

        public AppointmentViewDTO DecisionMaker { get; set; }

        public string Comment { get; set; }
    }
}
