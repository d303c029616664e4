/*
 * Declares a fluent builder whose Add and Remove each take an IDocumentActionOrTrigger type
 * argument and return the builder, so calls can be chained.
 */
using Demands.Core.Model.Commands;
namespace Demands.Services.Triggers;

public interface IDocumentTriggerSubscriptionBuilder
{
    IDocumentTriggerSubscriptionBuilder Add<TDocumentActionOrTrigger>()
        where TDocumentActionOrTrigger : IDocumentActionOrTrigger;

    IDocumentTriggerSubscriptionBuilder Remove<TDocumentActionOrTrigger>()
        where TDocumentActionOrTrigger : IDocumentActionOrTrigger;
}
