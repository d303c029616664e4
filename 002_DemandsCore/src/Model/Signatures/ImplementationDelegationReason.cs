namespace Demands.Core.Model.Signatures;

public enum ImplementationDelegationReason
{
    ManualDelegation = 0,   // ordinary
    SelfAssignation = 1, // by solicitor sign approve

    // Aliases: names other parts use for the members above (same values).
    OneselfResponsible = SelfAssignation, // set by SetOneselfResponsible
    Voluntarily = SelfAssignation // read by UnsetOneselfResponsible: what SetOneselfResponsible sets
}
