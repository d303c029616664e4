/*
 * Two progress stages; Started is zero and so the default.
 */
namespace Demands.Core.Model
{
    public enum EmpowermentProgress
    {
        Started,
        Finished
    }
}
