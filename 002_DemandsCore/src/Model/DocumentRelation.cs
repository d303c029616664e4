/*
 * A typed, directed link from a source document to a target document.
 */
using System;
using Demands.Core.Model.Documents;

namespace Demands.Core.Model;

public class DocumentRelation : Entity
{
    public Document Source { get; set; }
    public Document Target { get; set; }
    public DocumentRelationType Type { get; set; }
}
