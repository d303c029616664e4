/*
 * Read-only signature: a non-nullable time, signer profile and appointment, and a comment.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using System;

namespace Demands.Core.Model.Signatures;

public interface IReadOnlySignature : IReadOnlyEntity
{
    DateTime Time { get; }

    Profile SignerProfile { get; }

    Appointment Signer { get; }

    string Comment { get; }
}
