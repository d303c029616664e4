/*
 * User settings query carrying only the inherited profile id.
 */
namespace Demands.Application.View.DTO.Queries.Users;

public class GetUserSettingsQueryViewDTO : QueryViewDTO
{
}
