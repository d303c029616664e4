/*
 * Maps document types to API DTOs by copying only Id, Name and Description. It maps back by
 * looking the registered type up by Id, so the DTO's other values are never used in that
 * direction.
 */
using AutoMapper;
using Demands.Services.Types;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.DTO;

namespace Demands.Core.Converters.PublicApi
{
    public class DocumentTypeApiDTOConverter : AutomapperApiDTOConverter<DocumentType, DocumentTypeApiDTO>
    {
        private static IDocumentTypeProvider DocumentTypeProvider => Service<IDocumentTypeProvider>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<DocumentType, DocumentTypeApiDTO> config)
        {
            config.ConvertUsing((x, _) => new DocumentTypeApiDTO()
            {
                Id = x.Id,
                Name = x.Name,
                Description = x.Description
            });
        }

        protected override void ConfigureFromDTO(IMappingExpression<DocumentTypeApiDTO, DocumentType> config)
        {
            // The provider is resolved on each conversion, and any DocumentType returned comes
            // from it rather than being built from the DTO.
            config.ConvertUsing(x => DocumentTypeProvider.GetType(x.Id));
        }
    }
}
