/*
 * Splits a free-text term into text tokens with the token factory and returns the ones that are
 * not already selected on the screen.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Sections;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.Search;

namespace Demands.Application.View.QueryHandlers.Sections
{
	/// <summary>
	/// The text tokens a term makes (a token a word), but those already chosen.
	/// </summary>
	public class GetSectionTextTokenQueryViewHandler : SectionQueryHandler<GetSectionTextTokenQueryViewDTO>
	{
		private readonly ITokenFactory _tokenFactory;
		private readonly TokenDefinitionProvider _definitions;

		public GetSectionTextTokenQueryViewHandler(IUserService userService, SectionCache sectionCache, ITokenFactory tokenFactory,
			TokenDefinitionProvider definitions) : base(userService, sectionCache)
		{
			_tokenFactory = tokenFactory;
			_definitions = definitions;
		}

		protected override Task<object> ExecuteQuery(GetSectionTextTokenQueryViewDTO query, CancellationToken ct)
		{
			// The selected view tokens are turned back into model tokens, so Contains compares
			// them with the factory's tokens using model equality.
			var selected = FromViewDTO(query.SelectedTokens, _definitions);
			// A null term is treated as empty. The list is built synchronously and wrapped with
			// Task.FromResult.
			object tokens = _tokenFactory.CreateTextTokens(query.Term ?? string.Empty)
				.Where(x => !selected.Contains(x))
				.Select(x => x.ToViewDTO())
				.ToList();
			return Task.FromResult(tokens);
		}
	}
}
