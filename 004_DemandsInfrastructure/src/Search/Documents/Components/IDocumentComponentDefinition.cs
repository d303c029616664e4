/*
 * Contract for a component that adds its part to the DocumentDetails search definition through the
 * builder.
 */
using Demands.Core.Model;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

public interface IDocumentComponentDefinition
{
	public void Configure(IDocumentDefinitionBuilder<DocumentDetails> builder);
}
