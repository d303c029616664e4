/*
 * Builds the Hangfire queue names for the three job priorities. If the setting is on, each base
 * name gets a lowercase, letters-and-digits form of the machine name appended. ToQueue maps a
 * JobPriority value onto one of these names.
 */
using Demands.Core;
using Demands.Core.Data.DTO.Changes;

namespace Demands.Infrastructure.Jobs;

public static class JobQueues
{
    /// <summary>
    /// This is computed once per process. For example, a machine named "Web-01" yields "web01", so
    /// the high queue becomes "highweb01".
    /// </summary>
    private static readonly string MachinePrefix =
        new string(Environment.MachineName.Where(char.IsLetterOrDigit).ToArray()).ToLowerInvariant();

    private static DemandsConfiguration Config =>
        Service<DemandsConfiguration>.GetInstance();

    public static string HighPriority => GetJobQueueName("high");

    public static string NormalPriority => GetJobQueueName("default");

    public static string LowPriority => GetJobQueueName("low");

    private static string GetJobQueueName(string name)
    {
        // The setting is read on every access, so the names follow the current configuration.
        if (!Config.AddLocalMachinePrefixToHangfireJobQueues)
        {
            return name;
        }

        return $"{name}{MachinePrefix}";
    }

    /// <summary>
    /// Any value outside the three defined priorities throws.
    /// </summary>
    public static string ToQueue(this JobPriority priority) =>
        priority switch
        {
            JobPriority.High => HighPriority,
            JobPriority.Normal => NormalPriority,
            JobPriority.Low => LowPriority,
            _ => throw new ArgumentOutOfRangeException(priority.ToString())
        };
}
