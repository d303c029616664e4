namespace Demands.Request
{
    /// <summary>
    /// A query on one document.
    /// </summary>
    public interface IDocumentQueryDTO : IDocumentRequestDTO, IQueryDTO
    {
    }
}
