namespace Demands.DTO.Search;

/// <summary>
/// The tokens every counted document must match.
/// </summary>
public class DocumentCountOptionsApiDTO : ApiDTO
{
    public List<TokenApiDTO> Tokens { get; set; } = [];
}
