/*
 * Document attributes: title, text, inner approvers, outer approvers and the ratifier.
 */
namespace Demands.Core.Model
{
    public enum DocumentAttribute
    {
        Title,
        Text,
        InnerApprovers,
        OuterApprovers,
        Ratifier
    }
}
