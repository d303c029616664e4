/*
 * One receiver of a discussion message: an optional id, a type string, and org unit, employee and
 * main appointment details.
 */
using Demands.Application.View.DTO.Employees;
using System;

namespace Demands.Application.View.DTO.Discussion
{
    public class DiscussionMessageReceiverViewDTO : ViewDTO
    {
        public Guid? ReceiverId { get; set; }

        public string Type { get; set; }

        public OrgUnitViewDTO OrgUnit { get; set; }

        public EmployeeViewDTO Employee { get; set; }

        public AppointmentViewDTO EmployeeMainAppointment { get; set; }
    }
}
