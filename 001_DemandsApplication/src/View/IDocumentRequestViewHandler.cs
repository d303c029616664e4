using Demands.Application.Requests;

namespace Demands.Application.View
{
    /// <summary>
    /// A document request handler that serves the view: its drafts are offered on the document page.
    /// </summary>
    public interface IDocumentRequestViewHandler : IDocumentRequestHandler
    {
    }
}
