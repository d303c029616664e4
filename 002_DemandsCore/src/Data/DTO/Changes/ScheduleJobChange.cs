/*
 * Describes one job to schedule: an expression tree of an async call, its JobPriority and a parent
 * job id held as a string.
 */
using System.Linq.Expressions;
using System.Security.Principal;
using System.Threading.Tasks;
using System;

namespace Demands.Core.Data.DTO.Changes
{
    public class ScheduleJobChange : IChange
    {
        #region " Properties "

        public Expression<Func<Task>> MethodCall { get; set; }

        public JobPriority Priority { get; set; }
        public string ParentJobId { get; set; }
        #endregion
    }
}
