/*
 * Text, attachments and deadline, each nullable and settable, that make up a diffable state.
 */
namespace Demands.Core.Model
{
    public interface IDocumentDiffState
    {
        string? Text { get; set; }
        List<Attachment>? Attachments { get; set; }
        DateTime? Deadline { get; set; }
    }
}
