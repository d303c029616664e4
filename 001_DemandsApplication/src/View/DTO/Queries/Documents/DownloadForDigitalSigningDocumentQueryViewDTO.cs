/*
 * Document download query for digital signing that adds a certificate number.
 */
namespace Demands.Application.View.DTO.Queries.Documents;

public class DownloadForDigitalSigningDocumentQueryViewDTO : DocumentQueryViewDTO
{
    public string CertificateNumber { get; set; }
}
