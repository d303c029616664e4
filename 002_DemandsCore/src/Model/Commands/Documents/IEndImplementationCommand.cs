namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// A command after which the implementation of the document may be finished (a slot signed,
    /// refused or revoked); the end-of-implementation trigger checks it.
    /// </summary>
    public interface IEndImplementationCommand : IDocumentCommand
    {
    }
}
