using Demands.Core.Model.Documents;
using Demands.DTO.DocumentDetails;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// A document goes out to the API; none comes back in this form (commands carry the changes).
    /// </summary>
    public class DocumentApiDTOConverter : AutomapperApiDTOConverter<Document, DocumentApiDTO>
    {
        protected override bool OnlyConvertToDTO => true;
    }
}
