using System.Collections.Generic;
using System.Linq;
using Demands.Application.Api;
using Demands.DTO;
using Demands.Services.Types;

namespace Demands.Application.Public.Api
{
    /// <summary>
    /// The document types whose name contains the term (case ignored), by name; an empty term finds
    /// every type.
    /// </summary>
    public class DocumentTypeApiService(IDocumentTypeProvider documentTypeProvider) : IDocumentTypeApiService
    {
        public List<DocumentTypeApiDTO> Search(string term)
        {
            return documentTypeProvider.GetAllTypes()
                .Where(x => string.IsNullOrWhiteSpace(term) || (x.Name ?? "").Contains(term.Trim(), StringComparison.OrdinalIgnoreCase))
                .OrderBy(x => x.Name)
                .Select(x => x.ToApiDTO())
                .ToList();
        }
    }
}
