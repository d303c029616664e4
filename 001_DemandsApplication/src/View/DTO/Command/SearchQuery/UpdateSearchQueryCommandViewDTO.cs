/*
 * Command to update a saved search query's name and tokens; it has the same shape as the create
 * command.
 */
using Demands.Application.View.DTO.Search;
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Command.SearchQuery
{
    public class UpdateSearchQueryCommandViewDTO : CommandViewDTO
    {
        public Guid SearchQueryId { get; set; }

        public string Name { get; set; }

        public List<TokenViewDTO> Tokens { get; set; }
    }
}
