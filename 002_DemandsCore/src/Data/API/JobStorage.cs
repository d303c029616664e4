/*
 * Queues background jobs as change records in ChangeStorage's current list, so they are handed to
 * the change data service only when that list is saved. One-off jobs carry the method expression
 * and a priority; recurring jobs also carry a name and a cron expression.
 */
using Demands.Core.Data.DTO.Changes;
using System.Linq.Expressions;

namespace Demands.Core.Data.API
{
    public static class JobStorage
    {
        public static void ScheduleJob(ScheduleJobChange scheduleJobChange)
        {
            ChangeStorage.Add(scheduleJobChange);
        }

        public static void ScheduleJob(Expression<Func<Task>> methodCall, JobPriority priority = JobPriority.Normal)
        {
            ChangeStorage.Add(new ScheduleJobChange
            {
                MethodCall = methodCall,
                Priority = priority
            });
        }

        /// <summary>
        /// Same as ScheduleJob with priority High.
        /// </summary>
        public static void ScheduleHighPriorityJob(Expression<Func<Task>> methodCall)
        {
            ChangeStorage.Add(new ScheduleJobChange
            {
                MethodCall = methodCall,
                Priority = JobPriority.High
            });
        }

        /// <summary>
        /// Unlike the one-off overloads, priority has no default here.
        /// </summary>
        public static void ScheduleRecurringJob(string name, Expression<Func<Task>> methodCall, string cronExpression, JobPriority priority)
        {
            ChangeStorage.Add(new ScheduleRecurringJobChange
            {
                Name = name,
                MethodCall = methodCall,
                CronExpression = cronExpression,
                Priority = priority
            });
        }
    }
}
