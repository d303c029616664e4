/*
 * Keeps the current JobContext in a static AsyncLocal, so each async flow and the flows it starts
 * see their own value, stored together with the JobId the context had when it was set.
 */
using System.Threading;

namespace Demands.Application;

public class JobContextAccessor
{
    private static readonly AsyncLocal<(string,JobContext)> _contextCurrent = new AsyncLocal<(string,JobContext)>();

    public JobContext JobContext
    {
        get
        {
            var holder = _contextCurrent.Value;

            // If the context's JobId has changed since it was stored, the getter treats the
            // context as stale and returns null; when nothing was set, both items are null and
            // null is returned.
            if (holder.Item1 != holder.Item2?.JobId)
            {
                return null;
            }

            return holder.Item2;
        }
        set
        {
            _contextCurrent.Value = (value?.JobId, value);
        }
    }

    public JobContextAccessor()
    {
    }
}
