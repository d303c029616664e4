/*
 * Holds a digital signature value with its serial number, the signed file id and the signature
 * type.
 */
using Demands.Core.Model.Signatures;

namespace Demands.Core.Data.DTO.Signatures
{
    public class DigitalSignatureDataDTO : DataDTO
    {
        public string Value { get; set; }
        public string SerialNumber { get; set; }
        public Guid SignedFileId { get; set; }
        public DigitalSignatureType SignatureType { get; set; }
    }
}
