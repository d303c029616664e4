/*
 * A typed relation that keeps only summary info about the source document.
 */
using System;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

public class DocumentRelationInfo : Entity
{
    public DocumentInfo Source { get; set; }
    public DocumentRelationType Type { get; set; }
}
