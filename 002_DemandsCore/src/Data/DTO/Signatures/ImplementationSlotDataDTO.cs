/*
 * Describes an implementation signature slot with its title, text and number, and nullable create
 * and edit times. It also holds previous and parent slot ids, a deadline with a possible
 * postponement, delegations, state and text status, a description, attachments and a task id.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures
{
    public class ImplementationSlotDataDTO : SignatureSlotDataDTO
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Number { get; set; }
        public DateTime? CreateTime { get; set; }
        public DateTime? LastEditTime { get; set; }
        /// <summary>
        /// PreviousSlotsIds holds any number of slot ids, while ParentSlotId is a single
        /// non-nullable Guid.
        /// </summary>
        public List<Guid> PreviousSlotsIds { get; set; }
        public Guid ParentSlotId { get; set; }
        public DateTime? Deadline { get; set; }
        public DeadlinePostponementDataDTO DeadlinePostponement { get; set; }
        public List<ImplementationDelegationDataDTO> Delegations { get; set; }
        public ImplementationState ImplementationState { get; set; }
        public string TextStatus { get; set; }
        public bool AutoImplement { get; set; }
        public string Description { get; set; }
        public List<AttachmentDataDTO> Attachments { get; set; }
        public Guid? TaskId { get; set; }

        /// <summary>
        /// Starts Delegations, PreviousSlotsIds and Attachments empty; DeadlinePostponement has no
        /// initializer and stays null.
        /// </summary>
        public ImplementationSlotDataDTO()
        {
            Delegations = new List<ImplementationDelegationDataDTO>();
            PreviousSlotsIds = new List<Guid>();
            Attachments = new List<AttachmentDataDTO>();
        }
    }
}
