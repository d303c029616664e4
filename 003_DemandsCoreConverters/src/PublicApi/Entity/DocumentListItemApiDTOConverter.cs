using Demands.Core.Model.Documents;
using Demands.DTO.Search;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// A found document goes out with its type and author by id.
    /// </summary>
    public class DocumentListItemApiDTOConverter : AutomapperApiDTOConverter<DocumentListItem, DocumentListItemApiDTO>
    {
        protected override bool OnlyConvertToDTO => true;
    }
}
