/*
 * Entity describing an attachment by optional id, name, description, and a security classification
 * number with its numbering mode; it has no logic.
 */
using System;

namespace Demands.Core.Model
{
    public class AttachmentDescription : Entity
    {
        public Guid? AttachmentId { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string SecurityClassificationNumber { get; set; }
        public SecurityClassificationNumberingMode SecurityClassificationNumberingMode { get; set; }
    }
}
