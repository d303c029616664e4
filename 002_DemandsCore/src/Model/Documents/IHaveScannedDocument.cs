/*
 * Exposes a settable scanned document attachment.
 */
using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Documents;

public interface IHaveScannedDocument
{
    Attachment ScannedDocument { get; set; }
}
