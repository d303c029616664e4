/*
 * One org-group component: a Type that must be set at construction, plus a token list that starts
 * empty.
 */
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Application.View.DTO.OrgGroups;

public sealed class OrgGroupComponentViewDTO : ViewDTO
{
    public required OrgGroupComponentType Type { get; set; }
    public List<OrgTokenViewDTO> Tokens { get; set; } = [];
}
