using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;

namespace Demands.Core.Data.Interfaces
{
    public interface ISearchEngine
    {
        /// <summary>
        /// sortTokenDefinition picks the value used for ordering; holders limit what the viewer may
        /// see.
        /// </summary>
        DocumentListItem ConvertDocumentToListItem(DocumentDetails details, TokenDefinition sortTokenDefinition, IEnumerable<Guid> holders);
        DocumentListItem ConvertToDocumentWithTasksListItem(DocumentDetails details, TokenDefinition sortTokenDefinition, IEnumerable<Guid> holders);

        /// <summary>
        /// Tells whether the document matches every given token for these holders, without querying
        /// storage.
        /// </summary>
        bool Check(DocumentDetails details, IEnumerable<IToken> tokens, IEnumerable<Guid> holders);

        /// <summary>
        /// Searches all suggested tokens dependently on specified term and filter.
        /// </summary>
        /// <param name="term">Term.</param>
        /// <param name="filterDefinitions">Tokens definitions of existing filters to use.</param>
        /// <param name="filterTokens">Tokens of existing filters.</param>
        /// <param name="holders">Contextual holders.</param>
        /// <param name="perGroupCount">The maximum number of groups.</param>
        /// <param name="ct">Cancellation token.</param>
        Task<List<TokenGroup>> SearchTokens(string term,
                                            IEnumerable<TokenDefinition> filterDefinitions,
                                            IEnumerable<IToken> filterTokens,
                                            IEnumerable<Guid> holders,
                                            int perGroupCount,
                                            IComparer<TokenGroup> comparer = null,
                                            CancellationToken ct = default);

        /// <summary>
        /// Gets all suggested tokens dependently on specified filter.
        /// </summary>
        /// <param name="holders">Contextual holders.</param>
        /// <param name="filterTokens">Tokens of existing filter.</param>
        /// <param name="definitions">Tokens to obtain using contextual holders and existing filter.</param>
        /// <param name="perGroupCount">The maximum number of tokens in a group.</param>
        /// <param name="ct">Cancellation token.</param>
        /// <returns>Groups of tokens</returns>
        Task<List<TokenGroup>> GetSuggestedTokens(IEnumerable<Guid> holders,
                                                  IEnumerable<IToken> filterTokens,
                                                  IEnumerable<TokenDefinition> definitions,
                                                  int perGroupCount,
                                                  CancellationToken ct = default);

        Task<List<DocumentListItem>> SearchDocuments(SearchOptions options, CancellationToken ct = default);
        Task<List<DocumentListItem>> GetDocumentsWithTasks(SearchOptions options, CancellationToken ct);
        /// <summary>
        /// One count per token batch, returned in the same order as the batches.
        /// </summary>
        Task<int[]> CountDocuments(IEnumerable<IToken[]> tokens, IEnumerable<Guid> holderScope, CancellationToken ct = default);
        Task<int> CountDocuments(IEnumerable<IToken> tokens, IEnumerable<Guid> holderScope, CancellationToken ct = default);
        /// <summary>
        /// One id set per token batch, in batch order.
        /// </summary>
        Task<IReadOnlyList<IReadOnlySet<Guid>>> SearchDocumentIds(IEnumerable<IToken[]> tokenBatches, IEnumerable<Guid> holderScope, CancellationToken ct);
        /// <summary>
        /// Inserts new documents and replaces existing ones in the search index.
        /// </summary>
        Task Upsert(IEnumerable<DocumentDetails> documents);
        Task Update(DocumentDetails document);
        Task Delete(Guid documentId);
    }
}
