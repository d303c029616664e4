/*
 * Group of tokens under one definition; the token list starts empty.
 */
namespace Demands.Application.View.DTO.Search;

public class TokenGroupViewDTO : ViewDTO
{
    public TokenDefinitionViewDTO Definition { get; set; }
    public List<TokenViewDTO> Tokens { get; set; }

    public TokenGroupViewDTO()
    {
        Tokens = new List<TokenViewDTO>();
    }
}
