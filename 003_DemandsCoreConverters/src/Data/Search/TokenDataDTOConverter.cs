using AutoMapper;
using Demands.Core.Data.DTO.Search;
using Demands.Core.Model.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.Data.Search;

/// <summary>
/// A search token stored with its definition by name; back from storage the name is looked up among
/// the known definitions.
/// </summary>
public class TokenDataDTOConverter : AutomapperDataDTOConverter<Token, TokenDataDTO>
{
	private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

	protected override void ConfigureToDTO(IMappingExpression<Token, TokenDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.Definition, x => x.MapFrom((c, _) => c.Definition == null ? null : c.Definition.Name));
	}

	protected override void ConfigureFromDTO(IMappingExpression<TokenDataDTO, Token> config)
	{
		base.ConfigureFromDTO(config);

		config.ConvertUsing((dto, _) => new Token(dto.Id, TokenDefinitions.Get(dto.Definition), dto.IsNegative, dto.Text));
	}
}
