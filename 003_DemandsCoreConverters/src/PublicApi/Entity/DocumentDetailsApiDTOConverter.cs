using AutoMapper;
using Demands.Core.Model.Documents;
using Demands.DTO.DocumentDetails;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// A document goes out with its type and author profile by id; the API does not send documents
    /// back.
    /// </summary>
    public class DocumentDetailsApiDTOConverter : AutomapperApiDTOConverter<Document, DocumentDetailsApiDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<Document, DocumentDetailsApiDTO> config)
        {
            config.ForMember(x => x.Number, x => x.MapFrom(d => d.Number == null ? null : d.Number.ToString()));
        }
    }
}
