/*
 * Org-group requests query carrying just the inherited profile id.
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Queries.OrgGroups;

public class GetOrgGroupRequestsQueryViewDTO : QueryViewDTO
{
}
