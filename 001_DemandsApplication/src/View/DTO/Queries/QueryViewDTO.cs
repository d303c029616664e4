/*
 * Base of all queries: RequestName is the runtime class name, so a GetUserQueryViewDTO instance
 * reports "GetUserQueryViewDTO".
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Queries;

public abstract class QueryViewDTO : ViewDTO, IQueryDTO, IRequestViewDTO
{
    public string RequestName => GetType().Name;

    public Guid ProfileId { get; set; }
}
