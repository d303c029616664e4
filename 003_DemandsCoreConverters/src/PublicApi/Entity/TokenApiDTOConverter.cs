using AutoMapper;
using Demands.Core.Model.Search;
using Demands.DTO.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// A token crosses the API with its definition by name; coming in, the name is looked up among
    /// the known definitions.
    /// </summary>
    public class TokenApiDTOConverter : AutomapperApiDTOConverter<Token, TokenApiDTO>
    {
        private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<Token, TokenApiDTO> config)
        {
            config.ForMember(x => x.Definition, x => x.MapFrom(t => t.Definition.Name));
        }

        protected override void ConfigureFromDTO(IMappingExpression<TokenApiDTO, Token> config)
        {
            config.ConvertUsing(x => new Token(x.Id, TokenDefinitions.Get(x.Definition), x.IsNegative, x.Text));
        }
    }
}
