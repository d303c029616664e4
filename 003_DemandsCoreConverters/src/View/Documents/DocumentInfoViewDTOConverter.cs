using System.Collections.Generic;
using AutoMapper;
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;
using Demands.Services.Types;

namespace Demands.Core.Converters.View.Documents
{
    /// <summary>
    /// The short reference to a document as the screen shows it: its type by id, its number as text,
    /// the custom fields through the field converters of its type. Back from the screen the type is
    /// looked up again and the number read from its text.
    /// </summary>
    public class DocumentInfoViewDTOConverter : AutomapperViewDTOConverter<DocumentInfo, DocumentInfoViewDTO>
    {
        private static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();

        private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<DocumentInfo, DocumentInfoViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.Number, x => x.MapFrom((c, _) => c.Number == null ? null : c.Number.ToString()));
            config.ForMember(x => x.CustomFields, x => x.MapFrom((c, _) => c.Type == null
                ? new Dictionary<string, object>(c.CustomFields)
                : DocumentFieldService.ConvertToViewDTO(c.Type.Id, c.CustomFields)));
        }

        protected override void ConfigureFromDTO(IMappingExpression<DocumentInfoViewDTO, DocumentInfo> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.Type, x => x.MapFrom((dto, _) => dto.TypeId == Guid.Empty ? null : DocumentTypeProvider.GetType(dto.TypeId)));
            config.ForMember(x => x.Number, x => x.MapFrom((dto, _) => string.IsNullOrEmpty(dto.Number) ? null : DocumentNumber.ParseExact(dto.Number)));
            config.ForMember(x => x.CustomFields, x => x.MapFrom((dto, _) => dto.TypeId == Guid.Empty
                ? new Dictionary<string, object>(dto.CustomFields)
                : DocumentFieldService.ConvertFromViewDTO(dto.TypeId, dto.CustomFields)));
        }
    }
}
