/*
 * Base for search components that index Document into DocumentDetails. Configure registers the
 * instance itself with the document definition builder, and subclasses reach token definitions
 * through the provider given to the constructor.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Search;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

public abstract class DocumentComponentDefinition : ComponentDefinition<DocumentDetails, Document>, IDocumentComponentDefinition
{
    protected readonly TokenDefinitionProvider TokenDefinitions;

    public void Configure(IDocumentDefinitionBuilder<DocumentDetails> builder)
    {
        builder.Component(this);
    }

    protected DocumentComponentDefinition(TokenDefinitionProvider tokenDefinitions)
    {
        TokenDefinitions = tokenDefinitions;
    }
}
