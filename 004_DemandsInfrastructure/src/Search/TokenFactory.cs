using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Search;
using Demands.Services.Search;
using Solo.Toolbox.Extensions;
using Salazki.SearchEngine;
using Token = Demands.Core.Model.Search.Token;

namespace Demands.Infrastructure.Search;

/// <summary>
/// Builds search tokens whose ids are the ones the index gives the documents' tokens (see TokenIds):
/// an enum by its number, a Guid, a date by its ticks, a text by its lower-case form.
/// </summary>
public class TokenFactory : ITokenFactory
{
	private readonly TokenDefinitionProvider _tokenDefinitions;

	public TokenFactory(TokenDefinitionProvider tokenDefinitions)
	{
		_tokenDefinitions = tokenDefinitions;
		OrdersAndDirectivesToken = CreateMarker("OrdersAndDirectives", "Мои поручения и указания");
		SubstitutionOrdersAndDirectivesToken = CreateMarker("SubstitutionOrdersAndDirectives", "Мои поручения и указания");
	}

	public Token OrdersAndDirectivesToken { get; }

	public Token SubstitutionOrdersAndDirectivesToken { get; }

	public Token Create<T>(TokenDefinition definition, T? value, bool isNegative = false, string text = null) where T : struct, Enum =>
		value is { } x
			? Create(definition, x, isNegative, text)
			: new Token(0, definition, isNegative, text);

	public Token Create<T>(TokenDefinition definition, T value, bool isNegative = false, string text = null) where T : struct, Enum =>
		new(TokenIds.Of(Convert.ToInt64(value)), definition, isNegative, text ?? value.GetDisplayName());

	public Token Create(TokenDefinition definition, string value, bool isNegative = false, string text = null) =>
		new(TokenIds.Of(value), definition, isNegative, text ?? value);

	public Token Create(TokenDefinition definition, Guid? value, bool isNegative = false, string text = null) =>
		new(TokenIds.Of(value ?? Guid.Empty), definition, isNegative, text ?? value?.ToString());

	public Token Create(TokenDefinition definition, DateTime value, bool isNegative = false, string text = null) =>
		new(TokenIds.Of(value), definition, isNegative, text ?? value.ToString("d MMMM yyyy"));

	public List<Token> CreateTextTokens(string term) =>
		TokenIds.Words(term).Select(word => Create(_tokenDefinitions.Text, word)).ToList();

	/// <summary>
	/// A token of its own definition that a document carries when a component marks it so.
	/// </summary>
	private static Token CreateMarker(string name, string displayName) =>
		new(TokenIds.Of(name), new TokenDefinition(name, displayName), false, displayName);
}
