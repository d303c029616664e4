/*
 * Holder kinds, an employee or the system; Employee is zero and the default.
 */
namespace Demands.Core.Model
{
    public enum HolderType
    {
        Employee,
        System,
    }
}
