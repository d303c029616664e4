/*
 * Records a delegation of a document command: the empowerment slot, the granting appointment, the
 * receiving profile and the grant time.
 */
using System;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.User;

namespace Demands.Application.View.DTO
{
    public class DocumentCommandDelegationViewDTO : ViewDTO
    {
        public Guid EmpowermentSlotId { get; set; }
        
        public AppointmentViewDTO Granter { get; set; }
        
        public ProfileViewDTO ReceiverProfile { get; set; }

        public DateTime GrantTime { get; set; }
    }
}
