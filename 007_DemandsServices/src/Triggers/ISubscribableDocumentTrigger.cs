/*
 * A document trigger that is given an IDocumentTriggerSubscriptionBuilder through Subscribe.
 */
using Demands.Core.Model.Commands;

namespace Demands.Services.Triggers;

public interface ISubscribableDocumentTrigger : IDocumentTrigger, IDocumentActionOrTrigger
{
    void Subscribe(IDocumentTriggerSubscriptionBuilder builder);
}
