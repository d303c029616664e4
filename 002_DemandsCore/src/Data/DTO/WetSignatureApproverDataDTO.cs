/*
 * Holds an approver's organization, post and three name parts, each nullable, with no Id.
 */
namespace Demands.Core.Data.DTO
{
    public class WetSignatureApproverDataDTO : DataDTO
    {
        public string? Organization { get; set; }
        public string? Post { get; set; }
        public string? FirstName { get; set; }
        public string? MiddleName { get; set; }
        public string? LastName { get; set; }
    }
}
