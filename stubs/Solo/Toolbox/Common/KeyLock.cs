// Stand-in for the host SDK's Solo.Toolbox.Common: an async lock held per key.
namespace Solo.Toolbox.Common;

/// <summary>
/// Callers holding the same key run one at a time; different keys do not block each other.
/// </summary>
public class KeyLock<TKey> where TKey : notnull
{
    private readonly Dictionary<TKey, (SemaphoreSlim Semaphore, int Users)> _locks = new();

    public async Task EnterLock(TKey key)
    {
        SemaphoreSlim semaphore;
        lock (_locks)
        {
            var entry = _locks.TryGetValue(key, out var existing) ? existing : (new SemaphoreSlim(1, 1), 0);
            _locks[key] = (entry.Item1, entry.Item2 + 1);
            semaphore = entry.Item1;
        }

        await semaphore.WaitAsync();
    }

    public void ExitLock(TKey key)
    {
        lock (_locks)
        {
            if (!_locks.TryGetValue(key, out var entry))
                throw new InvalidOperationException($"The lock for key {key} is not held.");
            entry.Semaphore.Release();
            if (entry.Users == 1)
                _locks.Remove(key);
            else
                _locks[key] = (entry.Semaphore, entry.Users - 1);
        }
    }
}
