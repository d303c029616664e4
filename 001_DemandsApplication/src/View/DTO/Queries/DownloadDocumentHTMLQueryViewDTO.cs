/*
 * Document HTML download query whose flags choose which extra blocks are added, such as
 * acquaintance, implementation, order stamp, signatures or approvement list, and whether it is a
 * draft.
 */
namespace Demands.Application.View.DTO.Queries;

public class DownloadDocumentHTMLQueryViewDTO : DocumentQueryViewDTO
{
    public bool AddAcquaintance { get; set; }
    public bool AddImplementation { get; set; }
    public bool AddOrderStamp { get; set; }
    public bool IsDraft { get; set; }
    public bool AddSignatures { get; set; }
    public bool AddOrderWetSignatureAcquaintanceAttachment { get; set; }
    public bool AddOutgoingCorrespondenceApprovementList { get; set; }
}
