/*
 * Entity for a document control record: a date and a supervising appointment, both settable only
 * inside this assembly.
 */
using System;
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

public class DocumentControlSeat : Entity, IReadOnlyDocumentControlSeat
{
    public DateTime Date { get; internal set; }
    public Appointment Supervisor { get; internal set; }
}
