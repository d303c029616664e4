/*
 * Holds the settings for one attachment download, as filled in by
 * AttachmentDownloadOptionsBuilder.
 */
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Templates;

namespace Demands.Services.Attachments
{
    public class AttachmentDownloadOptions
    {
        public WatermarkText WatermarkText { get; set; }

        public Document Document { get; set; }

        public Attachment Attachment { get; set; }

        public bool AddConfidenceSheet { get; set; }

        public bool NeedVerify { get; set; }

        public bool NeedScratch { get; set; }

        public List<Scratch> AppliedScratches { get; set; }
        
        public bool NeedInline { get; set; }

        /// <summary>
        /// True only when the scratch, inline and verify flags are all false and no watermark is
        /// given. Document, AddConfidenceSheet and the scratch list are not considered, so after
        /// Inline() alone this returns false.
        /// </summary>
        public bool CanApplyOptions()
        {
            return !NeedScratch && !NeedInline && !NeedVerify && WatermarkText == null;
        }
    }
}
