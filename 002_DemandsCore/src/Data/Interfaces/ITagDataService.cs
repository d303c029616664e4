/*
 * Reads tags: one by id, the tags of a document within optional holders, and paged tag strings
 * matching a term within holders, leaving out the excluded values.
 */
using Demands.Core.Data.DTO;

namespace Demands.Core.Data.Interfaces
{
    public interface ITagDataService
    {
        Task<TagDataDTO> Get(Guid id);
        Task<List<TagDataDTO>> GetByDocument(Guid documentId, IEnumerable<Guid> holderScope = null);
        Task<List<string>> Search(string term, IEnumerable<Guid> holderScope, IEnumerable<string> excludeValues, int skip, int count, CancellationToken ct);
    }
}
