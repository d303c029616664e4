/*
 * Builds, for one document type, a map from each command or trigger type to the triggers that
 * react to it. Every trigger resolved from the service provider keeps its own subscription
 * builder. GetResult inverts these builders into sets of triggers per type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Commands;
using Demands.Services.Triggers;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;

namespace Demands.Services.Types
{
  public sealed class DocumentTypeTriggerListBuilder
  {
    private readonly IServiceProvider _services;
    private readonly Dictionary<IDocumentTrigger, DocumentTriggerSubscriptionBuilder> _triggerSubscriptions;

    public DocumentTypeTriggerListBuilder Remove<TDocumentTrigger>()
      where TDocumentTrigger : IDocumentTrigger
    {
      _triggerSubscriptions.Remove(
        _services.GetRequiredService<TDocumentTrigger>()
      );
      return this;
    }

    public DocumentTypeTriggerListBuilder Set<TDocumentTrigger>(Action<IDocumentTriggerSubscriptionBuilder>? subscribe = null)
      where TDocumentTrigger : ISubscribableDocumentTrigger
    {
      var trigger = _services.GetRequiredService<TDocumentTrigger>();
      // A trigger that is already present reuses its builder, so repeated Set calls refine one
      // subscription instead of resetting it.
      var subscription = _triggerSubscriptions.GetOrDefault(trigger);
      if (subscription is null)
      {
        subscription = new DocumentTriggerSubscriptionBuilder();
        // The trigger first registers its own default subscriptions, and the optional callback
        // then adds to or removes from them.
        trigger.Subscribe(subscription);
        _triggerSubscriptions.Add(trigger, subscription);
      }
      if (subscribe is not null)
        subscribe(subscription);
      return this;
    }

    public Dictionary<Type, HashSet<IDocumentTrigger>> GetResult()
    {
      // Example: trigger A subscribed to X and Y, and trigger B to X, gives X → {A, B} and Y →
      // {A}.
      return _triggerSubscriptions
        .SelectMany(x => x.Value.GetResult().Select(type => (type, x.Key)))
        .GroupBy(x => x.type)
        .ToDictionary(
          x => x.Key,
          x => x.Select(p => p.Key).ToHashSet());
    }

    public DocumentTypeTriggerListBuilder(IServiceProvider services)
    {
      _services = services;
      _triggerSubscriptions = new();
    }
  }
}
