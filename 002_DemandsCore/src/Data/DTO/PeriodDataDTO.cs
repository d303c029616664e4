/*
 * Holds a date range whose start and finish are both nullable, independently of each other.
 */
namespace Demands.Core.Data.DTO
{
    public class PeriodDataDTO : DataDTO
    {
        public DateTime? StartDate { get; set; }
        public DateTime? FinishDate { get; set; }
    }
}
