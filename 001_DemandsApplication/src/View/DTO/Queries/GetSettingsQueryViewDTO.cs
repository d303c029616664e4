/*
 * Settings query with no fields besides the inherited profile id.
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Queries;

public class GetSettingsQueryViewDTO : QueryViewDTO
{
}
