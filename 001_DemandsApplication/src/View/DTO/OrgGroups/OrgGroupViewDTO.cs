/*
 * Org group view: Id and Name must be set at construction, Id possibly to null; Description,
 * Components and AvailableComponentTypes default to empty.
 */
using Demands.Core.Model.Organization.OrgGroups;

namespace Demands.Application.View.DTO.OrgGroups;

public sealed class OrgGroupViewDTO : ViewDTO
{
    public required Guid? Id { get; set; }
    public required string Name { get; set; }
    public string Description { get; set; } = string.Empty;
    public OrgGroupType Type { get; set; }
    
    public List<OrgGroupComponentViewDTO> Components { get; set; } = [];

    public OrgGroupComponentType[] AvailableComponentTypes { get; set; } = [];
}
