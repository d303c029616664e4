using Demands.Core.Model.Discussion;
using Demands.DTO.Discussion;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// A discussion message goes out with its sender profile by id and its receivers.
    /// </summary>
    public class DiscussionMessageApiDTOConverter : AutomapperApiDTOConverter<DiscussionMessage, DiscussionMessageApiDTO>
    {
        protected override bool OnlyConvertToDTO => true;
    }

    /// <summary>
    /// A receiver goes out with its org unit or employee by id.
    /// </summary>
    public class DiscussionMessageReceiverApiDTOConverter : AutomapperApiDTOConverter<DiscussionMessageReceiver, DiscussionMessageReceiverApiDTO>
    {
        protected override bool OnlyConvertToDTO => true;
    }
}
