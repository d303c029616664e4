/*
 * History entry recording which profile caused a document access event and when, optionally naming
 * the attachment involved.
 */
using System;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model;

public class DocumentAccessHistoryItem : Entity, IHistoryItem
{
    public Profile Profile { get; set; } = null!;
    public DocumentAccessEvent Event { get; set; }
    public DateTime Time { get; set; }
    public Guid? AttachmentId { get; set; }
    public string? AttachmentName { get; set; }
}
