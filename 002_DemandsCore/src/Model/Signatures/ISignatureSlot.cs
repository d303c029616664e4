/*
 * Signature slot contract typed with the concrete Document and Signature classes instead of
 * read-only interfaces.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using System;

namespace Demands.Core.Model.Signatures;

public interface ISignatureSlot
{
    Document Document { get; }

    Appointment Owner { get; }

    Signature Signature { get; }

    DateTime? StartDate { get; }
}
