namespace Demands.DTO.Search;

/// <summary>
/// A search token: the id of the value within its definition (by name), negated or not.
/// </summary>
public class TokenApiDTO : ApiDTO
{
    public long Id { get; set; }

    public string Definition { get; set; }

    public bool IsNegative { get; set; }

    public string Text { get; set; }
}
