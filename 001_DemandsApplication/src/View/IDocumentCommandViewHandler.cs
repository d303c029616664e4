using Demands.Application.Requests;

namespace Demands.Application.View
{
    /// <summary>
    /// A view handler of a document command.
    /// </summary>
    public interface IDocumentCommandViewHandler : IDocumentRequestViewHandler, IDocumentCommandHandler
    {
    }
}
