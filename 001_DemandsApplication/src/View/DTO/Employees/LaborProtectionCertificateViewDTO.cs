/*
 * Certificate number and issue date; ExpirationDate is nullable, so a certificate may have no
 * expiry.
 */
using Demands.Common;

namespace Demands.Application.View.DTO.Employees;

public class LaborProtectionCertificateViewDTO : ViewDTO
{
    public string Number { get; set; }
    public DateTime IssueDate { get; set; }
    public DateTime? ExpirationDate { get; set; }
}
