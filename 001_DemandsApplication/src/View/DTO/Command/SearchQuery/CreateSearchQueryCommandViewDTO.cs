/*
 * Command to create a saved search query from an id, a name and a token list; the list is not
 * initialised and may be null.
 */
using Demands.Application.View.DTO.Search;
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Command.SearchQuery
{
    public class CreateSearchQueryCommandViewDTO : CommandViewDTO
    {
        public Guid SearchQueryId { get; set; }

        public string Name { get; set; }

        public List<TokenViewDTO> Tokens { get; set; }
    }
}
