using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Model.Extensions
{
    public static class DocumentExtensions
    {
        /// <summary>
        /// Adds a task to the document. With setNumber the task gets the next number after the
        /// largest numeric number among the document's tasks.
        /// </summary>
        public static ImplementationTask AddImplementationTask(this Document self, string title, bool setNumber = false)
        {
            var task = new ImplementationTask { Title = title };
            if (setNumber)
            {
                var last = self.ImplementationTasks
                    .Select(x => int.TryParse(x.Number, out var number) ? number : 0)
                    .DefaultIfEmpty(0)
                    .Max();
                task.Number = (last + 1).ToString();
            }

            self.ImplementationTasks.Add(task);
            return task;
        }

        /// <summary>
        /// Org units of the receivers, each once, in the receivers' order.
        /// </summary>
        public static List<OrgUnit> GetReceiverOrgUnits(this Document self)
        {
            return self.GetReceiverApprovementSlots()
                .Select(x => x.Owner?.OrgUnit)
                .Where(x => x != null)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Inner employee approvers, ordered by step.
        /// </summary>
        public static List<ApprovementSlot> GetInnerEmployeesApprovementSlots(this Document self)
        {
            return self.GetApprovementSlots(ApprovementPurpose.InnerEmployeeApproving);
        }

        /// <summary>
        /// The inner chief step is a single slot; null when the document has none.
        /// </summary>
        public static ApprovementSlot GetInnerChiefApprovementSlot(this Document self)
        {
            return self.GetApprovementSlots(ApprovementPurpose.InnerChiefApproving).SingleOrDefault();
        }

        /// <summary>
        /// Outer approvers, ordered by step.
        /// </summary>
        public static List<ApprovementSlot> GetOuterApprovementSlots(this Document self)
        {
            return self.GetApprovementSlots(ApprovementPurpose.OuterApproving);
        }

        /// <summary>
        /// The ratification step is a single slot; null when the document has none.
        /// </summary>
        public static ApprovementSlot GetRatifierApprovementSlot(this Document self)
        {
            return self.GetApprovementSlots(ApprovementPurpose.Ratification).SingleOrDefault();
        }

        public static List<ApprovementSlot> GetReceiverApprovementSlots(this Document self)
        {
            return self.GetApprovementSlots(ApprovementPurpose.ReceiverApproving);
        }

        private static List<ApprovementSlot> GetApprovementSlots(this Document self, string purpose)
        {
            return self.Approvement
                .Where(x => x.Purpose == purpose)
                .OrderBy(x => x.Order)
                .ToList();
        }
    }
}
