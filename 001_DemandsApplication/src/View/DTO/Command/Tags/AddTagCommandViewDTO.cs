/*
 * Command to add a text tag to a document given by id.
 */
using System;

namespace Demands.Application.View.DTO.Command.Tags
{
    public class AddTagCommandViewDTO : CommandViewDTO
    {
        public Guid DocumentId { get; set; }

        public string Text { get; set; }
    }
}
