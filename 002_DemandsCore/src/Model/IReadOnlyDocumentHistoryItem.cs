/*
 * Read-only document history entry with a profile, the document command, its date and the id of a
 * document snapshot.
 */
using Demands.Core.Model.Commands;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model
{
    public interface IReadOnlyDocumentHistoryItem : IReadOnlyEntity
    {
        Profile Profile { get; }
        IDocumentCommand Command { get; }
        DateTime Date { get; }
        Guid DocumentSnapshotId { get; }
    }
}
