/*
 * Exposes a settable reference document text.
 */
namespace Demands.Core.Model.Documents;

public interface IPeriodicReference
{
    string ReferenceDocumentText { get; set; }
}
