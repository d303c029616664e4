/*
 * API-side discussion operations: search messages by options and send a message, both returning
 * API DTO messages.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.DTO.Discussion;

namespace Demands.Application.Public.Api
{
    public interface IDiscussionApiService
    {
        Task<List<DiscussionMessageApiDTO>> Search(DiscussionSearchOptionsApiDTO dto);
        Task<DiscussionMessageApiDTO> Send(SendDiscussionMessageApiDTO dto);
    }
}
