/*
 * API command setting a document's scratch list: scratches by id, each optionally tied to an
 * attachment.
 */
namespace Demands.DTO.Command;

public class SetScratchListDocumentCommandApiDTO : DocumentCommandApiDTO
{
    public List<ScratchApiDTO> Scratches { get; set; } = [];

    public class ScratchApiDTO
    {
        public Guid Id { get; set; }

        public Guid? AttachmentId { get; set; }
    }
}
