/*
 * Records a signature: the time and the signer profile as appointment id, real employee id and
 * profile type. It also holds a comment, nullable procuration and scratch list ids, and a digital
 * signature with no initializer.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Core.Data.DTO.Signatures
{
    public class SignatureDataDTO : EntityDataDTO
    {
        public DateTime Time { get; set; }

        public Guid SignerProfileAppointmentId { get; set; }
        public Guid SignerProfileRealEmployeeId { get; set; }
        public ProfileType SignerProfileType { get; set; }

        public string Comment { get; set; }
        public Guid? ProcurationId { get; set; }
        public DigitalSignatureDataDTO Digital { get; set; }
        public Guid? ScratchListId { get; set; }
    }
}
