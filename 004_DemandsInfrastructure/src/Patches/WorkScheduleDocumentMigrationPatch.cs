/*
 * Gives schedule patches a helper that turns a schedule's single break start and finish pair into
 * a one-item Breaks list and clears the old pair; calling it twice on one schedule would leave one
 * break with null times.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Storage.Patches;

namespace Demands.Infrastructure.Patches;

public abstract class WorkScheduleDocumentMigrationPatch<TDocument> : DocumentMigrationPatch<TDocument>
    where TDocument : Document
{
    public override DateOnly PatchDate { get; }

    protected void SetSchedule(WorkSchedule schedule)
    {
        schedule.Breaks =
        [
            new WorkScheduleBreak
            {
                StartTime = schedule.BreakStartTime,
                FinishTime = schedule.BreakFinishTime
            }
        ];

        schedule.BreakFinishTime = null;
        schedule.BreakStartTime = null;
    }
}
