/*
 * Summary of changes to a document: the text, a deadline diff over nullable dates, and attachment
 * diffs kept in a list that starts empty.
 */
using System;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Diff
{
    public class DocumentDiffViewDTO : ViewDTO
    {
        public string Text { get; set; }

        public DiffViewDTO<DateTime?> Deadline { get; set; }

        public List<AttachmentDiffViewDTO> Attachments { get; set; }

        public DocumentDiffViewDTO()
        {
            Attachments = new List<AttachmentDiffViewDTO>();
        }
    }
}
