/*
 * Filters document actions by the type of command they produce.
 */
using Demands.Core.Model.Commands;

namespace Demands.Services.Extensions
{
    public static class DocumentActionExtensions
    {
        /// <summary>
        /// Exact type equality is used, so actions for subclasses of TDocumentCommand are kept.
        /// </summary>
        public static IEnumerable<IDocumentAction> Except<TDocumentCommand>(this IEnumerable<IDocumentAction> source)
            where TDocumentCommand : DocumentCommand => source.Where(x => x.CommandType != typeof(TDocumentCommand));
    }
}
