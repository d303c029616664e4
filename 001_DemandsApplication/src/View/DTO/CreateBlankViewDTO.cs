/*
 * Input for creating a blank from a form: its name, category, description and the ids of the
 * profiles it targets.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO
{
    public class CreateBlankViewDTO
    {
        public Guid FormId { get; set; }
        public string Name { get; set; }
        public string Category { get; set; }
        public string Description { get; set; }
        public List<Guid> ProfilesIds { get; set; }
    }
}
