/*
 * User query holding nothing but the inherited profile id.
 */
namespace Demands.Application.View.DTO.Queries.Users;

public class GetUserQueryViewDTO : QueryViewDTO { }
