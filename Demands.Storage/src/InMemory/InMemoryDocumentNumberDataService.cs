using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

/// <summary>
/// Plain numbers count per prefix from 1. Registration numbers count per context and year; each
/// issued number is kept with its date so the last one on or before a date can be found.
/// </summary>
public class InMemoryDocumentNumberDataService(InMemoryDatabase database) : IDocumentNumberDataService
{
    public int ReserveNumber(string prefix)
    {
        lock (database.SyncRoot)
        {
            var number = database.Numbers.GetValueOrDefault(prefix) + 1;
            database.Numbers[prefix] = number;
            return number;
        }
    }

    /// <summary>
    /// The counter moves on by skipCount, so skipCount - 1 free numbers are left before the
    /// returned one.
    /// </summary>
    public int? ReserveRegistrationNumber(string context, DateTime date, int skipCount)
    {
        lock (database.SyncRoot)
        {
            var key = (context, date.Year);
            if (!database.RegistrationNumbers.TryGetValue(key, out var issued))
            {
                issued = new List<(DateTime Date, int Number)>();
                database.RegistrationNumbers[key] = issued;
            }

            var number = (issued.Count == 0 ? 0 : issued.Max(x => x.Number)) + Math.Max(skipCount, 1);
            issued.Add((date.Date, number));
            return number;
        }
    }

    public int? GetLastRegistrationNumber(string context, DateTime date)
    {
        lock (database.SyncRoot)
        {
            return database.RegistrationNumbers.TryGetValue((context, date.Year), out var issued)
                ? issued.Where(x => x.Date <= date.Date).Select(x => (int?)x.Number).Max()
                : null;
        }
    }

    public bool TrySetNumberByContext(string context, DateTime date, int newMaxValue)
    {
        lock (database.SyncRoot)
        {
            if (!database.RegistrationNumbers.TryGetValue((context, date.Year), out var issued))
            {
                return false;
            }

            if (issued.Count == 0 || issued.Max(x => x.Number) < newMaxValue)
            {
                issued.Add((date.Date, newMaxValue));
            }

            return true;
        }
    }
}
