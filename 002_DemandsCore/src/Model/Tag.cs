/*
 * A text tag on a document, optionally tied to a holder that is given by id and holder type.
 */
using System;

namespace Demands.Core.Model
{
    public class Tag : Entity
    {
        public string Text { get; set; }
        public Guid? HolderId { get; set; }
        public HolderType HolderType { get; set; }
        public Guid DocumentId { get; set; }
    }
}
