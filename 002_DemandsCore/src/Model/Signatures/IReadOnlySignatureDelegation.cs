/*
 * Base read-only delegation: granter and signer appointments, a comment, and a non-nullable date.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using System;

namespace Demands.Core.Model.Signatures;

public interface IReadOnlySignatureDelegation : IReadOnlyEntity
{
    Appointment Granter { get; }

    Appointment Signer { get; }

    string Comment { get; }

    DateTime Date { get; }
}
