/*
 * Describes one implementor entry: task text, title, number and purpose, attachments, controller
 * ids, and optional deadline, verifier, verifier responsible and task ids.
 */
namespace Demands.Core.Data.DTO
{
    public class DocumentImplementorDataDTO : DataDTO
    {
        /// <summary>
        /// Id is declared here because the class derives from DataDTO, not EntityDataDTO.
        /// </summary>
        public Guid Id { get; set; }
        public Guid? AppointmentId { get; set; }
        public string Text { get; set; }
        public string Title { get; set; }
        public List<AttachmentDataDTO> Attachments { get; set; } = new List<AttachmentDataDTO>();
        public string Purpose { get; set; }
        public string Number { get; set; }
        public List<Guid> ControllersIds { get; set; } = new List<Guid>();
        public DateTime? Deadline { get; set; }
        public Guid? VerifierId { get; set; }
        public Guid? VerifierResponsibleId { get; set; }
        public Guid? TaskId { get; set; }
    }
}
