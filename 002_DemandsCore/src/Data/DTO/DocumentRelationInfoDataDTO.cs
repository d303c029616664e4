/*
 * Describes a relation by embedding the source document's summary and the relation type, without a
 * target id.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO
{
    public class DocumentRelationInfoDataDTO : EntityDataDTO
    {
        public DocumentInfoDataDTO Source { get; set; }
        public DocumentRelationType Type { get; set; }
    }
}
