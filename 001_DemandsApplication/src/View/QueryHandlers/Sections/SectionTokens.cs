using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;
using Demands.Services.Exceptions;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// The tokens the screen sends with a section's queries and commands.
	/// </summary>
	public static class SectionTokens
	{
		/// <summary>
		/// The screen's tokens; a token of a definition the search does not know is refused by name.
		/// </summary>
		public static List<Token> FromViewDTO(IEnumerable<TokenViewDTO>? tokens, TokenDefinitionProvider definitions) =>
			(tokens ?? []).Select(x =>
			{
				if (x.Definition == null || definitions.Get(x.Definition.Name) == null)
					throw new ValidationException($"Неизвестный тип токена \"{x.Definition?.Name}\"");
				if (!long.TryParse(x.Id, out _))
					throw new ValidationException($"Неверный токен \"{x.Text}\"");
				return x.FromViewDTO();
			}).ToList();
	}
}
