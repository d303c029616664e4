using AutoMapper;
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;
using Demands.Services.Search;

namespace Demands.Core.Converters.View.Search
{
    /// <summary>
    /// A search token as the screen shows it, its id as text; back from the screen the id is read
    /// as a number and the definition looked up by name among the known ones.
    /// </summary>
    public class TokenViewDTOConverter : AutomapperViewDTOConverter<Token, TokenViewDTO>
    {
        private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<Token, TokenViewDTO> config)
        {
            config.ConvertUsing((x, _, context) => new TokenViewDTO
            {
                Id = x.Id.ToString(),
                IsNegative = x.IsNegative,
                Definition = context.Mapper.Map<TokenDefinitionViewDTO>(x.Definition),
                Text = x.Text
            });
        }

        protected override void ConfigureFromDTO(IMappingExpression<TokenViewDTO, Token> config)
        {
            config.ConvertUsing((x, _) => new Token(long.Parse(x.Id), TokenDefinitions.Get(x.Definition.Name), x.IsNegative, x.Text));
        }
    }

    /// <summary>
    /// A token definition with its names; back from the screen it is the known definition of that
    /// name.
    /// </summary>
    public class TokenDefinitionViewDTOConverter : AutomapperViewDTOConverter<TokenDefinition, TokenDefinitionViewDTO>
    {
        private static TokenDefinitionProvider TokenDefinitions => Service<TokenDefinitionProvider>.GetInstance();

        protected override void ConfigureFromDTO(IMappingExpression<TokenDefinitionViewDTO, TokenDefinition> config)
        {
            config.ConvertUsing((x, _) => TokenDefinitions.Get(x.Name));
        }
    }
}
