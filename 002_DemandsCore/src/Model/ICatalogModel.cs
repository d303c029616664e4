/*
 * Catalog entry with a settable id and an optional, settable model id.
 */
namespace Demands.Core.Model
{
    public interface ICatalogModel
    {
        Guid Id { get; set; }
        Guid? ModelId { get; set; }
    }
}
