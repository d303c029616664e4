/*
 * Implementation progress stages, including a combined implemented-and-refused outcome.
 */
namespace Demands.Core.Model.Signatures;

public enum ImplementationProgress
{
    NotStarted,
    Implementing,
    Implemented,
    Refused,
    ImplementedAndRefused
}
