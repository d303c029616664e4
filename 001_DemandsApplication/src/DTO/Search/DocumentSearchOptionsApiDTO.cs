using Demands.Core.Model.Search;

namespace Demands.DTO.Search;

/// <summary>
/// The tokens every found document must match and the page asked for; the newest numbers first
/// unless the direction says otherwise.
/// </summary>
public class DocumentSearchOptionsApiDTO : ApiDTO
{
    public List<TokenApiDTO> Tokens { get; set; } = [];

    public int Skip { get; set; }

    public int Count { get; set; } = 20;

    public SortDirection SortDirection { get; set; } = SortDirection.Descending;
}
