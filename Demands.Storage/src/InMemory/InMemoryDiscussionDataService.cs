/*
 * Loads discussion messages by id from the in-memory store and returns copies with their readouts
 * and quoted message added. Both Get overloads go through Load inside database.Read. The list
 * overload keeps the order of the ids asked for, drops ids that have no message, and repeats a
 * message for a repeated id.
 */
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.Interfaces;

namespace Demands.Storage.InMemory;

/// <summary>
/// Messages are returned with their readouts (stored apart, one per reading) and the quoted
/// message.
/// </summary>
public class InMemoryDiscussionDataService(InMemoryDatabase database) : IDiscussionDataService
{
    public Task<List<DiscussionMessageDataDTO>> Get(IEnumerable<Guid> messagesIds)
    {
        var ids = messagesIds.ToList();
        return Task.FromResult(database.Read(db => ids.Select(x => Load(db, x)).Where(x => x != null).ToList()));
    }

    public Task<DiscussionMessageDataDTO> Get(Guid messageId) =>
        Task.FromResult(database.Read(db => Load(db, messageId)));

    private static DiscussionMessageDataDTO Load(InMemoryDatabase db, Guid messageId)
    {
        var message = db.All<DiscussionMessageDataDTO>().SingleOrDefault(x => x.Id == messageId);
        if (message == null)
        {
            return null;
        }

        // Readouts and Quote are set on a copy, so the stored message keeps its own values.
        var result = DeepCopy.Of(message);
        // Readouts kept on the message come first, so when a separately stored readout has the
        // same Id, the kept one wins: kept A plus stored A and B gives A, B.
        result.Readouts = message.Readouts
            .Concat(db.All<DiscussionMessageReadoutDataDTO>().Where(x => x.MessageId == messageId))
            .DistinctBy(x => x.Id)
            .ToList();
        if (message.QuoteId.HasValue)
        {
            result.Quote = db.All<DiscussionMessageDataDTO>().SingleOrDefault(x => x.Id == message.QuoteId.Value) ?? message.Quote;
        }

        return result;
    }
}
