/*
 * Holds a certificate number with its issue date and a nullable expiration date; it has no Id.
 */
namespace Demands.Core.Data.DTO
{
    public class LaborProtectionCertificateDataDTO : DataDTO
    {
        public string Number { get; set; }
        public DateTime IssueDate { get; set; }
        public DateTime? ExpirationDate { get; set; }
    }
}
