/*
 * Exposes a settable list of attachment descriptions.
 */
using System.Collections.Generic;

namespace Demands.Core.Model.Documents;

public interface IHaveAttachmentDescriptions
{
    List<AttachmentDescription> AttachmentDescriptions { get; set; }
}
