/*
 * Data class linking a granting appointment to a receiving one; ToString prints "granter ->
 * appointment", with "<>" for a null side.
 */
using Demands.Core.Model.Organization;

namespace Demands.Core.Model;

public class ApprovementDelegationRule
{
    public Appointment Granter { get; set; } = null!;
    public Appointment Appointment { get; set; } = null!;
    public bool AllowDelegateOnBehalfOfGranter { get; set; }

    public override string ToString() => $"{Granter?.ToString() ?? "<>"} -> {Appointment?.ToString() ?? "<>"}";
}
