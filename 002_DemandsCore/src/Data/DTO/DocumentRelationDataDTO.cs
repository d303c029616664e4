/*
 * Links a source document id to a target document id with a relation type.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO
{
    public class DocumentRelationDataDTO : EntityDataDTO
    {
        public Guid SourceId { get; set; }
        public Guid TargetId { get; set; }
        public DocumentRelationType Type { get; set; }
    }
}
