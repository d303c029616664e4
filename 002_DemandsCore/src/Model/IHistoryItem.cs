/*
 * History entry exposing a profile and the time of the entry.
 */
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model
{
    public interface IHistoryItem
    {
        Profile Profile { get; }
        DateTime Time { get; }
    }
}
