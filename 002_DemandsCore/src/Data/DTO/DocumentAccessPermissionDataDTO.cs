/*
 * Records an access grant from one employee, stamped with a date and an objective.
 * ReceiverEmployeeId and ReceiverOrgUnitId are both nullable, and ReceiverType gives the kind of
 * receiver.
 */
using Demands.Core.Model;
using System;

namespace Demands.Core.Data.DTO
{
    public class DocumentAccessPermissionDataDTO : EntityDataDTO
    {
        public DateTime Date { get; set; }

        public Guid GranterEmployeeId { get; set; }

        public Guid? ReceiverEmployeeId { get; set; }

        public Guid? ReceiverOrgUnitId { get; set; }

        public DocumentAccessPermissionReceiverType ReceiverType { get; set; }

        public DocumentAccessObjective Objective { get; set; }
    }
}
