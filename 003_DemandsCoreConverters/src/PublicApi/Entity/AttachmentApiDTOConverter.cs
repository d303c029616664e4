using Demands.Core.Model;
using Demands.DTO.DocumentDetails;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// An attachment goes out as its id, file name and size, and comes back so with the API's commands.
    /// </summary>
    public class AttachmentApiDTOConverter : AutomapperApiDTOConverter<Attachment, AttachmentApiDTO>
    {
    }
}
