/*
 * Attaches text to a document and to a nullable holder id whose kind is given by HolderType.
 */
using Demands.Core.Model;
using System;

namespace Demands.Core.Data.DTO
{
    public class TagDataDTO : EntityDataDTO
    {
        public string Text { get; set; }

        public Guid? HolderId { get; set; }

        public HolderType HolderType { get; set; }

        public Guid DocumentId { get; set; }
    }
}
