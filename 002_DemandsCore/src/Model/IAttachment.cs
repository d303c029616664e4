/*
 * Minimal attachment contract with a read-only id and file name.
 */
namespace Demands.Core.Model
{
    public interface IAttachment
    {
        Guid Id { get; }
        string FileName { get; }
    }
}
