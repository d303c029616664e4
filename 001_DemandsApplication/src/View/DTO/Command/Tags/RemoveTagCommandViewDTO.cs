/*
 * Command to remove a tag from a document; the tag id is nullable.
 */
using System;

namespace Demands.Application.View.DTO.Command.Tags
{
    public class RemoveTagCommandViewDTO : CommandViewDTO
    {
        public Guid? TagId { get; set; }

        public Guid DocumentId { get; set; }
    }
}
