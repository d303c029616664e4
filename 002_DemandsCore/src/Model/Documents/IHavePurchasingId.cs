/*
 * Exposes a settable purchasing id string.
 */
namespace Demands.Core.Model.Documents
{
    public interface IHavePurchasingId
    {
        string PurchasingId { get; set; }
    }
}
