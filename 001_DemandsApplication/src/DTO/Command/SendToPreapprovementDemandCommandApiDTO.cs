/*
 * API command sending a demand to preapprovement; each preapprover is an appointment id with its
 * own comment.
 */
namespace Demands.DTO.Command;

public class SendToPreapprovementDemandCommandApiDTO : DocumentCommandApiDTO
{
    public List<PreapproverApiDTO> Preapprovers { get; set; } = [];

    public class PreapproverApiDTO
    {
        public Guid AppointmentId { get; set; }

        public string Comment { get; set; }
    }
}
