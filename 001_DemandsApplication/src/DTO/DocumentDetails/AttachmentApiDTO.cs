/*
 * An attachment as the API lists it: id, file name and file size.
 */
namespace Demands.DTO.DocumentDetails;

public class AttachmentApiDTO : ApiDTO
{
    public Guid Id { get; set; }

    public string FileName { get; set; }

    public long FileSize { get; set; }
}
