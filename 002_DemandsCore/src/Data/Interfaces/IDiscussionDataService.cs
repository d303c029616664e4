/*
 * Reads discussion messages, either a batch for a set of ids or one message by id.
 */
using Demands.Core.Data.DTO.Discussion;

namespace Demands.Core.Data.Interfaces
{
    public interface IDiscussionDataService
    {
        Task<List<DiscussionMessageDataDTO>> Get(IEnumerable<Guid> messagesIds);
        Task<DiscussionMessageDataDTO> Get(Guid messageId);
    }
}
