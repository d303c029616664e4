/*
 * Reads discussion messages through IDiscussionDataService and maps each DTO to the model, and
 * queues new messages and readouts as Create changes in ChangeStorage, so they are written only
 * when the change lists are saved.
 */
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Discussion;

namespace Demands.Core.Data.API;

public class DiscussionStorage
{
    private static IDiscussionDataService Discussion => Service<IDiscussionDataService>.GetInstance();

    public static async Task<List<DiscussionMessage>> Get(IEnumerable<Guid> ids)
    {
        return (await Discussion.Get(ids))
            .Select(x => x.FromDataDTO()).ToList();
    }

    public static async Task<DiscussionMessage> Get(Guid id)
    {
        var dataDto = await Discussion.Get(id);
        return dataDto.FromDataDTO();
    }

    public static void Create(DiscussionMessage comment)
    {
        ChangeStorage.Create(comment.ToDataDTO());
    }

    public static void MarkAsRead(List<DiscussionMessageReadout> readouts)
    {
        // Each readout becomes its own Create change.
        readouts.ForEach(x => {
            ChangeStorage.Create(x.ToDataDTO());
        });
    }
}
