/*
 * Manages a scratch list's publication state and its scratches, each of which targets either the
 * whole document or one attachment. Publish and Revoke are guarded, so repeated calls change
 * nothing. The Add methods append a new Scratch and return it for further setup.
 */
using Demands.Common;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
	public static class ScratchListExtensions
	{
		public static void Publish(this ScratchList self)
		{
			// Leaves PublishTime untouched on repeat calls, so it keeps the time of the first
			// publication.
			if (!self.IsPublished)
			{
				self.IsPublished = true;
				self.PublishTime = SystemTime.Now;
			}
		}

		public static void Revoke(this ScratchList self)
		{
			if (self.IsPublished)
			{
				self.IsPublished = false;
				self.PublishTime = null;
			}
		}

		public static Scratch AddDocumentScratch(this ScratchList self, System.Guid scratchId)
		{
			var scratch = new Scratch
			{
				Id = scratchId,
				Target = ScratchTarget.Document
			};
			self.Scratches.Add(scratch);
			return scratch;
		}

		public static Scratch AddAttachmentScratch(this ScratchList self, System.Guid scratchId, Attachment attachment)
		{
			if (attachment == null)
			{
				throw new System.ArgumentNullException(nameof(attachment));
			}

			var scratch = new Scratch
			{
				Id = scratchId,
				Target = ScratchTarget.Attachment,
				Attachment = attachment
			};
			self.Scratches.Add(scratch);
			return scratch;
		}

		public static System.Collections.Generic.List<Scratch> GetDocumentScratches(this ScratchList self) => self.Scratches.Where(x => x.Target == ScratchTarget.Document).ToList();

		/// <summary>
		/// A scratch whose Attachment is null yields a null id, so it never equals attachmentId.
		/// </summary>
		public static System.Collections.Generic.List<Scratch> GetAttachmentScratches(this ScratchList self, System.Guid attachmentId) => self.Scratches.Where(x => x.Target == ScratchTarget.Attachment).Where(x => x.Attachment?.Id == attachmentId).ToList();
	}
}
