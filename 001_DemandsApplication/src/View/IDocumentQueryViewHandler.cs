using Demands.Application.Requests;

namespace Demands.Application.View
{
    /// <summary>
    /// A view handler of a document query.
    /// </summary>
    public interface IDocumentQueryViewHandler : IDocumentRequestViewHandler, IDocumentQueryHandler
    {
    }
}
