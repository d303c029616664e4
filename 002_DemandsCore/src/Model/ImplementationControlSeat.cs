/*
 * A control seat on an implementation task, owned by an appointment. GranterSeat points to another
 * seat of the same type, so seats can form a chain of grants.
 */
using System;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model;

public class ImplementationControlSeat : Entity
{
    public Appointment Owner { get; set; }
    public DateTime? CreateTime { get; set; }
    public ImplementationControlSource Source { get; set; }
    public ImplementationTask ImplementationTask { get; set; }
    public ImplementationControlSeat GranterSeat { get; set; }
}
