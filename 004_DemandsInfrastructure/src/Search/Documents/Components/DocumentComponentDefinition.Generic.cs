/*
 * Base class for search components that read one document type out of DocumentDetails. Configure
 * adds this component to a document definition. Build skips details whose Document is not
 * TDocument and passes the cast document to the subclass's token definitions.
 */
using Demands.Core.Model;
using Demands.Services.Search;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

public abstract class DocumentComponentDefinition<TDocument>(
    TokenDefinitionProvider tokenDefinitions)
    : ComponentDefinition<DocumentDetails, TDocument>
    , IDocumentComponentDefinition
    where TDocument : class
{
    protected readonly TokenDefinitionProvider TokenDefinitions = tokenDefinitions;

    protected abstract IEnumerable<ITokenDefinitionBuilder<TDocument>> BuildTokenDefinitions(ITokenDefinitionsBuilder<TDocument> builder);

    public void Configure(IDocumentDefinitionBuilder<DocumentDetails> builder)
    {
        builder.Component<TDocument>(this);
    }

    /// <summary>
    /// Build is sealed, so subclasses supply only BuildTokenDefinitions. A null Document also
    /// counts as not TDocument and is skipped.
    /// </summary>
    public sealed override void Build(IComponentDefinitionBuilder<DocumentDetails, TDocument> builder)
    {
        builder
            .Skip(x => x.Document is not TDocument)
            .Get(x => x.Document as TDocument)
            .Tokens(BuildTokenDefinitions)
            .Build(this);
    }
}
