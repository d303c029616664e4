/*
 * Base read-only signature slot: its owner, its signature and a nullable start date.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using System;

namespace Demands.Core.Model.Signatures;

public interface IReadOnlySignatureSlot : IReadOnlyEntity
{
    Appointment Owner { get; }

    IReadOnlySignature Signature { get; }

    DateTime? StartDate { get; }
}
