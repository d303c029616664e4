using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Services.Attachments;
using Demands.Services.Types;

namespace Demands.Core.Converters.View.Documents
{
    /// <summary>
    /// A document type by its name and category; back from the screen the known type is looked up
    /// by id.
    /// </summary>
    public class DocumentTypeViewDTOConverter : AutomapperViewDTOConverter<DocumentType, DocumentTypeViewDTO>
    {
        private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

        protected override void ConfigureFromDTO(IMappingExpression<DocumentTypeViewDTO, DocumentType> config)
        {
            config.ConvertUsing((x, _) => DocumentTypeProvider.GetType(x.Id));
        }
    }

    /// <summary>
    /// An attachment by its file name and extension with its nested attachments; back from the
    /// screen (a file uploaded or one the document holds) the stored file is looked up by id.
    /// </summary>
    public class AttachmentViewDTOConverter : AutomapperViewDTOConverter<Attachment, AttachmentViewDTO>
    {
        private static IAttachmentService AttachmentService => Service<IAttachmentService>.GetInstance();

        protected override void ConfigureFromDTO(IMappingExpression<AttachmentViewDTO, Attachment> config)
        {
            // A command offered blank (a scan not chosen yet) comes back with no attachment.
            config.ConvertUsing((x, _) => x == null ? null : AttachmentService.GetAttachment(x.Id).GetAwaiter().GetResult());
        }

        protected override void ConfigureToDTO(IMappingExpression<Attachment, AttachmentViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.Name, x => x.MapFrom(c => c.FileName));
            config.ForMember(x => x.Extension, x => x.MapFrom((c, _) => System.IO.Path.GetExtension(c.FileName)));
            config.ForMember(x => x.SameDocumentAttachment, x => x.Ignore());
        }
    }
}
