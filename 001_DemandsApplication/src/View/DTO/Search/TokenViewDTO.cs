/*
 * Search token that can also be read through the core IToken contract.
 */
using Demands.Core.Model.Search;

namespace Demands.Application.View.DTO.Search;

public class TokenViewDTO : ViewDTO, IToken
{
    public string Id { get; set; }
    public bool IsNegative { get; set; }
    public TokenDefinitionViewDTO Definition { get; set; }
    public string Text { get; set; }

    /// <summary>
    /// IToken reads Id through long.Parse, so non-numeric text throws.
    /// </summary>
    long IToken.Id => long.Parse(Id);
    /// <summary>
    /// Needs Definition to be set, otherwise reading this throws.
    /// </summary>
    string IToken.Definition => Definition.Name;
}
