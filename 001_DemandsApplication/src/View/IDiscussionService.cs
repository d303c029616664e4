using Demands.Core.Model;

namespace Demands.Application.View
{
    /// <summary>
    /// Counts the discussion messages of a document that the current profile can see.
    /// </summary>
    public interface IDiscussionService
    {
        int Count(DocumentDetails details);

        /// <summary>
        /// Messages of others that the current employee has not read yet.
        /// </summary>
        int CountOfUnread(DocumentDetails details);

        int CountOfAttachments(DocumentDetails details);

        /// <summary>
        /// The messages of the document that the current profile can see, oldest first.
        /// </summary>
        IEnumerable<Core.Model.Discussion.DiscussionMessageInfo> GetAccessible(DocumentDetails details);
    }
}
