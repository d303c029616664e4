namespace Demands.Core.Model.Signatures;

public enum ImplementationDelegationReason
{
    ManualDelegation = 0,   // ordinary
    SelfAssignation = 1   // by solicitor sign approve
}
