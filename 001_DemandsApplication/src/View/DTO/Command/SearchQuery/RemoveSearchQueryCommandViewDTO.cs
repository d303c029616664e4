/*
 * Command to remove a saved search query, identified only by its id.
 */
using System;

namespace Demands.Application.View.DTO.Command.SearchQuery
{
    public class RemoveSearchQueryCommandViewDTO : CommandViewDTO
    {
        public Guid SearchQueryId { get; set; }
    }
}
