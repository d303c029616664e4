using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using System;

namespace Demands.Core.Model.Signatures;

/// <summary>
/// Read-only view of an implementation delegation. GranterDelegation links to the delegation this
/// one was granted from.
/// </summary>
public interface IReadOnlyImplementationDelegation : IReadOnlySignatureDelegation, IReadOnlyEntity
{

    bool AllowImplement { get; }

    //Allows to delegate with the specified reason on behalf of granter
    bool AllowDelegateOnBehalfOfGranter { get; }

    //Automatically implement the document when the solicitor sign approve
    bool AutoImplement { get; }

    ImplementationDelegationReason Reason { get; }

    /// <summary>
    /// A null Deadline means no deadline is set on this delegation.
    /// </summary>
    DateTime? Deadline { get; }

    IReadOnlySignature Signature { get; }

    /// <summary>
    /// Following GranterDelegation repeatedly walks back up the delegation chain.
    /// </summary>
    IReadOnlyImplementationDelegation GranterDelegation { get; }

}
