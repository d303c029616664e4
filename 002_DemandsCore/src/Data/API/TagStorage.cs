/*
 * Reads tags through ITagDataService and records tag creation and deletion through ChangeStorage.
 * Tag models are converted to data DTOs and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;

namespace Demands.Core.Data.API
{
    public class TagStorage
    {
        private static ITagDataService Tags => Service<ITagDataService>.GetInstance();

        public static async Task<Tag> Get(Guid id)
        {
            var dto = await Tags.Get(id);

            // A missing tag yields null instead of a mapped model, so callers must check the
            // result.
            return dto == null ? null : dto.FromDataDTO();
        }

        /// <summary>
        /// holderScope is passed on unchanged. What a null scope means is decided by the data
        /// service.
        /// </summary>
        public static async Task<List<Tag>> GetByDocument(Guid documentId, IEnumerable<Guid> holderScope = null)
        {
            var dtos = await Tags.GetByDocument(documentId, holderScope);

            return dtos.Select(x => x.FromDataDTO()).ToList();
        }

        public static async Task<List<string>> Search(
            string term,
            IEnumerable<Guid> holderScope,
            IEnumerable<string> excludeValues,
            int skip,
            int count,
            CancellationToken ct)
        {
            // Returns the data service's strings without mapping. skip and count page the result,
            // and excludeValues is passed through.
            return await Tags.Search(term, holderScope, excludeValues, skip, count, ct);
        }

        public static void Create(Tag tag)
        {
            ChangeStorage.Create(tag.ToDataDTO());
        }

        public static void Delete(Tag tag)
        {
            ChangeStorage.Delete(tag.ToDataDTO());
        }
    }
}
