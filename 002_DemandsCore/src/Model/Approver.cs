/*
 * Data holder for an approver: optional id, type, ordering position and read-only flags.
 */
using System;

namespace Demands.Core.Model;

public class Approver
{
    public Guid? Id { get; set; }
    public ApproverType Type { get; set; }
    public int Order { get; set; }
    public bool IsOrderReadOnly { get; set; }
    public bool IsReadOnly { get; set; }
}
