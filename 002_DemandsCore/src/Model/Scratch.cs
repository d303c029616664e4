/*
 * Links one attachment to a scratch target.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

public class Scratch : Entity
{
    public Attachment Attachment { get; set; }
    public ScratchTarget Target { get; set; }
}
