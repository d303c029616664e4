/*
 * Describes a tag attached to a document: its text, its search token and a flag saying whether it
 * can be edited.
 */
using System;
using Demands.Application.View.DTO.Search;

namespace Demands.Application.View.DTO
{
    public class TagViewDTO : ViewDTO
    {
        public Guid Id { get; set; }
        
        public string Text { get; set; }

        /// <summary>
        /// Id документа, которому принадлежит тег.
        /// </summary>
        public Guid DocumentId { get; set; } 

        public TokenViewDTO Token { get; set; }
        
        public bool CanEdit { get; set; }
    }
}
