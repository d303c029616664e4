/*
 * Builds DocumentListItem values either from an IDocumentEntry or from a document id with its
 * TokensList, in plain and with-tasks variants. Each variant takes the sort token definition, and
 * the two Get methods report which token definitions that variant needs.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents;

public interface IDocumentListItemFactory
{
	string[] GetRequiredTokenDefinitions(TokenDefinition sortTokenDefinition);

	string[] GetWithTasksRequiredTokenDefinitions(TokenDefinition sortTokenDefinition);

	DocumentListItem CreateWithTasks(IDocumentEntry entry, TokenDefinition sortTokenDefinition);

	DocumentListItem Create(IDocumentEntry entry, TokenDefinition sortTokenDefinition);

	DocumentListItem CreateWithTasks(
		Guid documentId,
		TokensList tokens,
		TokenDefinition sortTokenDefinition
	);

	DocumentListItem Create(
		Guid documentId,
		TokensList tokens,
		TokenDefinition sortTokenDefinition
	);
}
