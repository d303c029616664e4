/*
 * Value object recording that a granter appointment passed a command through an empowerment slot
 * to a receiver profile at a given time.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model;

public class DocumentCommandDelegation : ValueObject
{
    public Guid EmpowermentSlotId { get; set; }
    public Appointment Granter { get; set; } = null!;
    public Profile ReceiverProfile { get; set; } = null!;
    public DateTime GrantTime { get; set; }

    /// <summary>
    /// Referenced objects contribute only their ids, and a null Granter or ReceiverProfile throws
    /// during enumeration.
    /// </summary>
    protected override IEnumerable<object> GetAtomicValues()
    {
        yield return EmpowermentSlotId;
        yield return Granter.Id;
        yield return ReceiverProfile.Id;
        yield return GrantTime;
    }
}
