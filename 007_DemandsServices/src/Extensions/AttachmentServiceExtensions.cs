using Demands.Core.Model;
using Demands.Services.Attachments;

namespace Demands.Services.Extensions
{
    public static class AttachmentServiceExtensions
    {
        /// <summary>
        /// Синхронизирует содержимое целевой коллекции на основе содержимого источника.
        /// Удаляет из целевой коллекции изображения, отсутствующие в источнике,
        /// а также добавляет или замещает изображения из источника.
        /// </summary>
        /// <returns>Задача</returns>
        public static async Task UpdateAttachments(
            this IAttachmentService self,
            ICollection<Attachment> target,
            IEnumerable<Attachment> source)
        {
            // ToDictionary throws on duplicate Ids in the source.
            var dict = source.ToDictionary(x => x.Id);
            // Removal runs before computing additions, so the set of items to add is judged
            // against the trimmed target. For example, target {1,2} and source {2,3} removes 1,
            // then fetches only 3. Items with matching Ids are kept as they are, not replaced.
            var toRemove = target.ExceptBy(dict.Values, x => x.Id).ToList();
            target.RemoveRange(toRemove);
            var toAdd = dict.Values.ExceptBy(target, x => x.Id).Select(x => x.Id).ToList();
            (await self.GetAttachments(toAdd)).ForEach(target.Add);
        }
    }
}
