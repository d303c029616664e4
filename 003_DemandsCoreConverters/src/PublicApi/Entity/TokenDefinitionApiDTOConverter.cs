/*
 * An AutoMapper-based converter of TokenDefinition to its public API DTO, flagged to convert
 * toward the DTO only.
 */
using Demands.Core.Model.Search;
using Demands.DTO.Search;

namespace Demands.Core.Converters.PublicApi.Entity
{
    public class TokenDefinitionApiDTOConverter : AutomapperApiDTOConverter<TokenDefinition, TokenDefinitionApiDTO>
    {
        protected override bool OnlyConvertToDTO => true;
    }
}
