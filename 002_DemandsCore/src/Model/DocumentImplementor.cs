/*
 * Data holder for one implementor of a document: appointment, purpose, optional deadline,
 * verifier, responsible verifier, a controllers list that starts empty, and the implementation
 * task.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

public class DocumentImplementor
{
    public Guid Id { get; set; }

    public Appointment Appointment { get; set; }

    public string Purpose { get; set; }

    public DateTime? Deadline { get; set; }

    public Appointment Verifier { get; set; }

    public Appointment VerifierResponsible { get; set; }

    public List<Appointment> Controllers { get; set; } = new();

    public ImplementationTask Task { get; set; }
}
