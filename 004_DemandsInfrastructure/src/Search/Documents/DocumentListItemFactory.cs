/*
 * Builds the rows shown for document search results. SearchEngine first asks which token
 * definitions a row needs, through GetRequiredTokenDefinitions or its task variant, so the index
 * loads only those tokens. It then passes each returned entry to Create or CreateWithTasks. Both
 * go through Fill, which takes the first value of each token and also loads the stored document's
 * details for its type, author and discussion counts. A definition left out of the requested list
 * yields a null or default field in the row.
 */
using Demands.Application.View;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Search;
using Demands.Services;
using Demands.Services.Search;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents;

/// <summary>
/// Fills a list item from the tokens the index keeps for the document, and its type, author and
/// discussion counters from the document as it is stored.
/// </summary>
public class DocumentListItemFactory(TokenDefinitionProvider definitions) : IDocumentListItemFactory
{
	/// <summary>
	/// This is a property, so each access builds a new array from the provider's current names.
	/// </summary>
	private string[] ItemDefinitions =>
	[
		definitions.Number, definitions.ListItemTitle, definitions.ListItemSubtitle, definitions.CreateTime,
		definitions.Deadline, definitions.DocumentTypeHint, definitions.DocumentState, definitions.DocumentLocalState,
		definitions.SecurityClassification, definitions.AttachmentCount,
	];

	private string[] TaskDefinitions =>
	[
		definitions.TaskListItemTitle, definitions.TaskListItemNumber, definitions.TaskListItemDeadline,
		definitions.TaskListItemImplementationState, definitions.TaskListItemResponsible,
	];

	/// <summary>
	/// The sort definition is added so that Fill can set SortOrder from it. A null sort definition
	/// adds a null name, which OfType&lt;string&gt; drops. Distinct removes the name when it is
	/// already a row definition, so sorting by Deadline adds nothing.
	/// </summary>
	public string[] GetRequiredTokenDefinitions(TokenDefinition sortTokenDefinition) =>
		ItemDefinitions.Append(sortTokenDefinition?.Name).OfType<string>().Distinct().ToArray();

	/// <summary>
	/// The task columns come after the row definitions, and Distinct keeps the combined array free
	/// of repeats.
	/// </summary>
	public string[] GetWithTasksRequiredTokenDefinitions(TokenDefinition sortTokenDefinition) =>
		GetRequiredTokenDefinitions(sortTokenDefinition).Concat(TaskDefinitions).Distinct().ToArray();

	public DocumentListItem CreateWithTasks(IDocumentEntry entry, TokenDefinition sortTokenDefinition) =>
		CreateWithTasks(entry.Id, entry.Tokens, sortTokenDefinition);

	public DocumentListItem Create(IDocumentEntry entry, TokenDefinition sortTokenDefinition) =>
		Create(entry.Id, entry.Tokens, sortTokenDefinition);

	/// <summary>
	/// Here the tokens are given directly; SearchEngine passes tokens built from the details. The
	/// required list then only decides which definitions appear in SearchTokenEntries.
	/// </summary>
	public DocumentListItem CreateWithTasks(Guid documentId, TokensList tokens, TokenDefinition sortTokenDefinition) =>
		Fill(documentId, tokens, sortTokenDefinition, GetWithTasksRequiredTokenDefinitions(sortTokenDefinition));

	public DocumentListItem Create(Guid documentId, TokensList tokens, TokenDefinition sortTokenDefinition) =>
		Fill(documentId, tokens, sortTokenDefinition, GetRequiredTokenDefinitions(sortTokenDefinition));

	private DocumentListItem Fill(Guid documentId, TokensList tokens, TokenDefinition sortTokenDefinition, string[] required)
	{
		// Only the first value of the sort token counts, even when the document carries several.
		var sortToken = sortTokenDefinition is null ? null : tokens[sortTokenDefinition.Name].FirstOrDefault();
		// The type and the author are the stored document's own. A discussion message changes none of
		// its tokens, so the counters are taken from its details as they are now, as the details show
		// them to the user.
		var details = Service<IDocumentService>.GetInstance().GetDetails(documentId).GetAwaiter().GetResult();
		// When the details are not found, no discussion service is fetched, Type and Author stay
		// null, and both counters fall back to 0.
		var discussion = details is null ? null : Service<IDiscussionService>.GetInstance();
		// SortOrder takes the sort token's number first, then its date as ticks, then its id, and
		// finally 0. For example, a Deadline sort gives the deadline's ticks. A missing State or
		// SecurityClassification is cast from 0, while a missing LocalState stays null.
		// SearchTokenEntries has one key per required definition, holding an empty list when the
		// document lacks that token.
		return new DocumentListItem
		{
			Id = documentId,
			Type = details?.Document?.Type,
			Author = details?.Document?.AuthorProfile?.Employee,
			DiscussionMessagesCount = discussion?.Count(details!) ?? 0,
			UnreadDiscussionMessagesCount = discussion?.CountOfUnread(details!) ?? 0,
			Number = First(tokens, definitions.Number)?.StringValue,
			Title = First(tokens, definitions.ListItemTitle)?.StringValue,
			Subtitle = First(tokens, definitions.ListItemSubtitle)?.StringValue,
			CreateDate = First(tokens, definitions.CreateTime)?.DateTimeValue ?? default,
			Deadline = First(tokens, definitions.Deadline)?.DateTimeValue,
			DocumentTypeHint = First(tokens, definitions.DocumentTypeHint)?.StringValue,
			State = (DocumentState)(First(tokens, definitions.DocumentState)?.NumberValue ?? 0),
			LocalState = First(tokens, definitions.DocumentLocalState)?.NumberValue is { } localState ? (DocumentState)localState : null,
			SecurityClassification = (SecurityClassification)(First(tokens, definitions.SecurityClassification)?.NumberValue ?? 0),
			AttachmentsCount = (int)(First(tokens, definitions.AttachmentCount)?.NumberValue ?? 0),
			SortOrder = sortToken?.NumberValue ?? sortToken?.DateTimeValue?.Ticks ?? sortToken?.Id ?? 0,
			SearchTokenEntries = required.ToDictionary(
				x => x,
				x => (IReadOnlyCollection<TokenEntry>)tokens[x].Select(ToEntry).ToList()),
		};
	}

	/// <summary>
	/// Only the first value of a multi-valued token reaches the row.
	/// </summary>
	private static SearchToken? First(TokensList tokens, string definition) => tokens[definition].FirstOrDefault();

	/// <summary>
	/// Copies the four typed values; the token's id and terms are not carried over.
	/// </summary>
	private static TokenEntry ToEntry(SearchToken token) => new()
	{
		GuidValue = token.GuidValue,
		NumberValue = token.NumberValue,
		DateTimeValue = token.DateTimeValue,
		StringValue = token.StringValue,
	};
}
