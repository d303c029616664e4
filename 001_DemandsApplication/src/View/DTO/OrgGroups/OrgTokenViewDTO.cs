/*
 * Org-group search token that can also be read through the core IToken contract.
 */
using Demands.Application.View.DTO.Search;
using Demands.Core.Model.Search;

namespace Demands.Application.View.DTO.OrgGroups;

public class OrgTokenViewDTO : ViewDTO, IToken
{
    public string Id { get; set; }
    public bool IsNegative { get; set; }
    public TokenDefinitionViewDTO Definition { get; set; }
    public string Text { get; set; }

    /// <summary>
    /// IToken sees Id parsed as a long: "42" gives 42, and non-numeric text throws.
    /// </summary>
    long IToken.Id => long.Parse(Id);
    string IToken.Definition => Definition.Name;
}
