/*
 * Groups scratches under an author employee, with a published flag, a create time and a nullable
 * publish time. The constructor starts the Scratches list empty.
 */
namespace Demands.Core.Data.DTO
{
    public class ScratchListDataDTO : EntityDataDTO
    {
        public Guid AuthorEmployeeId { get; set; }

        public List<ScratchDataDTO> Scratches { get; set; }

        public bool IsPublished { get; set; }

        public DateTime CreateTime { get; set; }

        public DateTime? PublishTime { get; set; }

        public ScratchListDataDTO()
        {
            Scratches = new List<ScratchDataDTO>();
        }
    }
}
