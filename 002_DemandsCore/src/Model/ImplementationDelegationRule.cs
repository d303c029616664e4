/*
 * A delegation rule for an implementation slot: who grants it, whether delegation on the granter's
 * behalf is allowed, and which appointments, org units, org groups and purposes it applies to.
 */
using System.Collections.Generic;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Model;

public class ImplementationDelegationRule
{
    private Appointment _granter;

    public Appointment Granter
    {
        // Falls back to the slot's owner when no granter was set. Slot can only be set by a
        // constructor, so a rule built without a slot must have Granter assigned before this is
        // read, or the read fails on the null Slot.
        get => _granter ?? Slot.Owner;
        set => _granter = value;
    }

    public ImplementationSlot Slot { get; }
    public bool AllowDelegateOnBehalfOfGranter { get; set; }
    
    public List<Appointment> Appointments { get; set; } = [];
    public List<OrgUnit> OrgUnits { get; set; } = [];
    public List<OrgGroup> OrgGroups { get; set; } = [];
    
    public List<string> ApplicableToPurposes { get; set; } = [];
    
    public ImplementationDelegationRule(ImplementationSlot slot)
    {
        Slot = slot ?? throw new System.InvalidOperationException("Slot cannot be null");
    }

    /// <summary>
    /// This form leaves Slot null, so Granter always comes from the explicit value.
    /// </summary>
    public ImplementationDelegationRule(Appointment granter)
    {
        Granter = granter ?? throw new System.InvalidOperationException("Granter cannot be null");
    }

    public ImplementationDelegationRule() { }
}
