/*
 * Holds an org unit's name and a nullable boss name under an Id.
 */
namespace Demands.Core.Data.DTO
{
    public class OrgUnitDataDTO : EntityDataDTO
    {
        public string Name { get; set; }
        public string? BossName { get; set; }
    }
}
