using Demands.Core.Model;
using Demands.DTO.DocumentDetails;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// An attachment goes out as its id, file name and size.
    /// </summary>
    public class AttachmentApiDTOConverter : AutomapperApiDTOConverter<Attachment, AttachmentApiDTO>
    {
        protected override bool OnlyConvertToDTO => true;
    }
}
