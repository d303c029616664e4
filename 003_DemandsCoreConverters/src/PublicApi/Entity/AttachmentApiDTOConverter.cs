using AutoMapper;
using Demands.Core.Model;
using Demands.DTO.DocumentDetails;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// An attachment goes out as its id, file name and size, and comes back so with the API's commands.
    /// </summary>
    public class AttachmentApiDTOConverter : AutomapperApiDTOConverter<Attachment, AttachmentApiDTO>
    {
        /// <summary>
        /// The content's hash and the viewer files belong to the stored file, not to what the API sends.
        /// </summary>
        protected override void ConfigureFromDTO(IMappingExpression<AttachmentApiDTO, Attachment> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.Hash, x => x.Ignore());
            config.ForMember(x => x.NestedAttachments, x => x.Ignore());
        }
    }
}
