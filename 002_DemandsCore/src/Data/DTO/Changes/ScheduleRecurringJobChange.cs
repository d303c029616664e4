/*
 * Describes a named recurring job: an expression tree of the async call to run, its JobPriority,
 * and a cron expression stored as a plain string.
 */
using System;
using System.Security.Principal;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace Demands.Core.Data.DTO.Changes
{
    public class ScheduleRecurringJobChange : IChange
    {
        #region " Properties "

        public string Name { get; set; }

        public Expression<Func<Task>> MethodCall { get; set; }

        public JobPriority Priority { get; set; }

        public string CronExpression { get; set; }
        #endregion
    }
}
