/*
 * API command rejecting a demand, with a comment and an optional scratch list.
 */
namespace Demands.DTO.Command;

public class RejectDemandCommandApiDTO : DocumentCommandApiDTO
{
    public Guid? ScratchListId { get; set; }

    public string Comment { get; set; }
}
