/*
 * API save command sending a demand to approvement, carrying the document number.
 */
namespace Demands.DTO.Command;

public class SendToApprovementDemandCommandApiDTO : SaveBaseDocumentCommandApiDTO
{
    public string DocumentNumber { get; set; }
}
