using Demands.Core.Model;
using Demands.Infrastructure.Search.Extensions;
using Demands.Services.Search;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

/// <summary>
/// The tags of a document, kept with its details: the system's tags are found by everyone who sees
/// the document, an employee's own tags by him alone, as TagViewService shows them.
/// </summary>
public class DocumentTagsComponentDefinition(TokenDefinitionProvider tokenDefinitions)
    : ComponentDefinition<DocumentDetails, DocumentDetails>, IDocumentComponentDefinition
{
    /// <summary>
    /// The id of a tag's token: of its text and of the employee who put it (none for the system's).
    /// </summary>
    public static long TokenId(Guid? holder, string text) => TokenIds.Of($"{holder ?? Guid.Empty}:{text}");

    public void Configure(IDocumentDefinitionBuilder<DocumentDetails> builder)
    {
        builder.Component(this);
    }

    public override void Build(IComponentDefinitionBuilder<DocumentDetails, DocumentDetails> builder)
    {
        builder
            .Get(x => x)
            .Tokens(t =>
            [
                t.Token(tokenDefinitions.Tag).Values(x => x.Tags)
                    .Number(x => TokenId(x.HolderType == HolderType.System ? null : x.HolderId, x.Text))
                    .String(x => x.Text),
            ])
            .Build(this);
    }
}
