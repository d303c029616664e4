/*
 * Access events: viewing a document, downloading it, or downloading one of its attachments.
 */
namespace Demands.Core.Model
{
    public enum DocumentAccessEvent
    {
        ViewDocument,
        DownloadDocument,
        DownloadAttachment
    }
}
