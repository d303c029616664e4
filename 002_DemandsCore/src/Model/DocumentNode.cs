/*
 * A document as a node in a relation graph: its display titles, the ids of its parents, the graph
 * it belongs to and the relation type that links it.
 */
using System;
using System.Collections.Generic;

namespace Demands.Core.Model;

public class DocumentNode : Entity
{
    public string Title { get; set; }
    public string Subtitle { get; set; }
    
    public IReadOnlyCollection<Guid> ParentIds { get; set; } = [];
    public Guid RelationGraphId { get; set; }
    public DocumentRelationType RelationType { get; set; }
}
