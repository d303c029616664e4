namespace Demands.DTO.Search;

/// <summary>
/// Tokens whose text matches the term, of the named definitions (of every API search definition
/// when none is named), among the documents that match the tokens already chosen.
/// </summary>
public class TokenSearchOptionsApiDTO : ApiDTO
{
    public string Term { get; set; }

    public List<string> Definitions { get; set; } = [];

    public List<TokenApiDTO> Tokens { get; set; } = [];
}
