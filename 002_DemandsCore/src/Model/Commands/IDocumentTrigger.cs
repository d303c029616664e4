/*
 * A trigger that checks and then asynchronously runs against a document command, exposing an
 * Order.
 */
using System.Threading.Tasks;

namespace Demands.Core.Model.Commands;

public interface IDocumentTrigger : IDocumentActionOrTrigger
{
    int Order { get; }
    bool CanExecute(IDocumentCommand args);
    Task Execute(IDocumentCommand args);
}
