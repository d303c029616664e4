/*
 * Three priority levels; Normal is zero, so an unset priority means Normal.
 */
namespace Demands.Core.Data.DTO.Changes
{
    public enum JobPriority
    {
        Normal,
        Low,
        High
    }
}
