/*
 * Adds the sender appointment, the delegated command type names and a scratch list to the base
 * slot fields. The constructor starts the type list empty, while ScratchList stays null.
 */
namespace Demands.Core.Data.DTO.Signatures
{
    public class EmpowermentSlotDataDTO : SignatureSlotDataDTO
    {
        public Guid SenderAppointmentId { get; set; }

        public List<string> DelegatedCommandsTypes { get; set; }

        public ScratchListDataDTO ScratchList { get; set; }

        public EmpowermentSlotDataDTO()
        {
            DelegatedCommandsTypes = new List<string>();
        }
    }
}
