/*
 * A document's tags in a list that starts empty, together with add and remove tag commands that
 * stay null unless assigned.
 */
using Demands.Application.View.DTO.Command.Tags;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.DocumentDetails
{
    public class DocumentTagsViewDTO : ViewDTO
    {
        public List<TagViewDTO> Values { get; set; } = new();

        public AddTagCommandViewDTO AddTagCommand { get; set; }

        public RemoveTagCommandViewDTO RemoveTagCommand { get; set; }
    }
}
