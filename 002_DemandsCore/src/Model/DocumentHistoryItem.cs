/*
 * Entity recording one command run on a document by a profile, with its date and snapshot id.
 */
using System;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model;

public class DocumentHistoryItem : Entity, IHistoryItem, IReadOnlyDocumentHistoryItem
{
    public Profile Profile { get; internal set; } = null!;
    public IDocumentCommand Command { get; internal set; } = null!;
    public DateTime Date { get; internal set; }
    public Guid DocumentSnapshotId { get; internal set; }

    /// <summary>
    /// The explicit implementation exposes Date as the history item's time.
    /// </summary>
    DateTime IHistoryItem.Time => Date;
}
