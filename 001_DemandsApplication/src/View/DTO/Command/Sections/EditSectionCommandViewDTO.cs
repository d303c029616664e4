/*
 * Command to edit a section, carrying suggested and complete lists of both search queries and
 * token definitions to choose from.
 */
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Search;
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Command.Sections
{
    public class EditSectionCommandViewDTO : CommandViewDTO
    {
        public Guid SectionId { get; set; }

        /// <summary>
        /// None of these four lists is initialised, so each is null until assigned.
        /// </summary>
        public List<SearchQueryViewDTO> SuggestedSearchQueries { get; set; }

        public List<SearchQueryViewDTO> AllSearchQueries { get; set; }

        public List<TokenDefinitionViewDTO> SuggestedTokenDefinitions { get; set; }

        public List<TokenDefinitionViewDTO> AllTokenDefinitions { get; set; }
    }
}
