/*
 * Describes a recurring document. AuthorProfile, Blueprint and Schedule are required members, so
 * every object initializer must set them. IsDeleted and LastCreateTime are optional state.
 */
namespace Demands.Core.Data.DTO
{
    public class PeriodicDocumentDataDTO : EntityDataDTO
    {
        public required ProfileDataDTO AuthorProfile { get; set; }
        public required DocumentBlueprintDataDTO Blueprint { get; set; }
        public required PeriodicDocumentScheduleDataDTO Schedule { get; set; }
        public bool IsDeleted { get; set; }
        public DateTime? LastCreateTime { get; set; }
    }
}
