/*
 * The attachment list has only a getter, so this contract lets callers change its contents but not
 * replace it.
 */
namespace Demands.Core.Model
{
    public interface IHaveAttachments
    {
        List<Attachment> Attachments { get; }
    }
}
