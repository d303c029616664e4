/*
 * Fluent builder: each call sets fields on one shared options object and returns the builder, and
 * Build attaches the attachment and returns that object.
 */
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Templates;

namespace Demands.Services.Attachments
{
    public class AttachmentDownloadOptionsBuilder
    {
        /// <summary>
        /// One instance for the builder's whole life. Every Build returns this same object, so a
        /// second Build also changes the Attachment seen through the first result.
        /// </summary>
        private readonly AttachmentDownloadOptions _options = new();

        public AttachmentDownloadOptionsBuilder Watermark(WatermarkText watermarkText)
        {
            _options.WatermarkText = watermarkText;
            return this;
        }

        public AttachmentDownloadOptionsBuilder Verified(Document document, bool addConfidenceSheet = true)
        {
            _options.NeedVerify = true;
            _options.Document = document;
            _options.AddConfidenceSheet = addConfidenceSheet;
            return this;
        }

        /// <summary>
        /// Verified and Scratch both set Document, so the later call's document is kept. A null
        /// scratch list stays null.
        /// </summary>
        public AttachmentDownloadOptionsBuilder Scratch(Document document, List<Scratch> scratches = null)
        {
            _options.NeedScratch = true;
            _options.Document = document;
            _options.AppliedScratches = scratches;
            return this;
        }

        public AttachmentDownloadOptionsBuilder Inline()
        {
            _options.NeedInline = true;
            return this;
        }

        public AttachmentDownloadOptions Build(Attachment attachment)
        {
            _options.Attachment = attachment;
            return _options;
        }
    }
}
