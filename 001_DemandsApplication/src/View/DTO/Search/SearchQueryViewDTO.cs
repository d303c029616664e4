/*
 * Saved search query with a nullable Id, a name and a token list that the constructor starts
 * empty.
 */
namespace Demands.Application.View.DTO.Search;

public class SearchQueryViewDTO : ViewDTO
{
    public Guid? Id { get; set; }
    public string Name { get; set; }
    public List<TokenViewDTO> Tokens { get; set; }

    public SearchQueryViewDTO()
    {
        Tokens = new List<TokenViewDTO>();
    }
}
