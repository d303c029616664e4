namespace Demands.Request
{
    /// <summary>
    /// A command on one document.
    /// </summary>
    public interface IDocumentCommandDTO : IDocumentRequestDTO, ICommandDTO
    {
    }
}
