/*
 * Describes a work schedule with a description, nullable start and finish times, minimum and
 * maximum break durations, and a list of breaks that starts empty.
 */
namespace Demands.Core.Data.DTO
{
    public class WorkScheduleDataDTO : DataDTO
    {
        public string Description { get; set; }

        public TimeSpan? StartTime { get; set; }
        public TimeSpan? FinishTime { get; set; }
        public TimeSpan? MinBreakDuration { get; set; }
        public TimeSpan? MaxBreakDuration { get; set; }

        #region DEPRECATED
        /// <summary>
        /// The single BreakStartTime and BreakFinishTime pair is marked Obsolete, so code that uses
        /// it gets an obsolete-member warning. Breaks can hold several intervals instead.
        /// </summary>
        [Obsolete]
        public TimeSpan? BreakStartTime { get; set; }

        [Obsolete]
        public TimeSpan? BreakFinishTime { get; set; }
        #endregion

        public List<WorkScheduleBreakDataDTO> Breaks { get; set; } = new List<WorkScheduleBreakDataDTO>();
    }
}
