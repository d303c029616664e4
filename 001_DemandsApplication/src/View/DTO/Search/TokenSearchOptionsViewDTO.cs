/*
 * Token search options: a term and selected tokens that start empty; this is not a ViewDTO.
 */
namespace Demands.Application.View.DTO.Search;

public class TokenSearchOptionsViewDTO
{
    public string Term { get; set; }
    public List<TokenViewDTO> SelectedTokens { get; set; }

    public TokenSearchOptionsViewDTO()
    {
        SelectedTokens = new List<TokenViewDTO>();
    }
}
