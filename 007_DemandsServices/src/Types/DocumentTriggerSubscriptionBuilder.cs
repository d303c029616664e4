/*
 * Collects the command or trigger types that a document trigger subscribes to. Add and Remove map
 * the type they are given: the IDocumentAction interface itself becomes IDocumentCommand, and an
 * action class becomes the type argument of its DocumentAction<> base. Any other type is kept as
 * it is. Calls chain fluently.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Commands;
using Demands.Services.Actions;
using Demands.Services.Triggers;

namespace Demands.Services.Types
{
  public sealed class DocumentTriggerSubscriptionBuilder : IDocumentTriggerSubscriptionBuilder
  {
    private readonly HashSet<Type> _commandOrTriggerTypes;

    public IDocumentTriggerSubscriptionBuilder Add<TDocumentActionOrTrigger>()
      where TDocumentActionOrTrigger : IDocumentActionOrTrigger
    {
      var commandOrTriggerType = GetCommandOrTriggerType(typeof(TDocumentActionOrTrigger));
      // Adding a type that is already present changes nothing, and removing an absent type is
      // likewise a no-op.
      _commandOrTriggerTypes.Add(commandOrTriggerType);
      return this;
    }

    public IDocumentTriggerSubscriptionBuilder Remove<TDocumentActionOrTrigger>()
      where TDocumentActionOrTrigger : IDocumentActionOrTrigger
    {
      var commandOrTriggerType = GetCommandOrTriggerType(typeof(TDocumentActionOrTrigger));
      _commandOrTriggerTypes.Remove(commandOrTriggerType);
      return this;
    }

    public IDocumentTriggerSubscriptionBuilder RemoveAll()
    {
      _commandOrTriggerTypes.Clear();
      return this;
    }

    public HashSet<Type> GetResult()
    {
      // Returns a copy, so later builder calls do not change a set that has already been handed
      // out.
      return _commandOrTriggerTypes.ToHashSet();
    }

    private Type GetCommandOrTriggerType(Type actionOrTriggerType)
    {
      if (
        actionOrTriggerType
        == typeof(IDocumentAction)
      )
        return typeof(IDocumentCommand);
      else if (
        actionOrTriggerType
          .GetInterfaces()
          .Contains(
            typeof(IDocumentAction)
          )
      )
      {
        // Walks up the base types: a class deriving from DocumentAction<TCommand> yields TCommand.
        // An action class without such a base throws InvalidOperationException.
        for (var baseType = actionOrTriggerType.BaseType; baseType is not null; baseType = baseType.BaseType)
          if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(DocumentAction<>))
            return baseType.GetGenericArguments()[0];
        throw new InvalidOperationException();
      }
      return actionOrTriggerType;
    }

    public DocumentTriggerSubscriptionBuilder()
    {
      _commandOrTriggerTypes = new();
    }
  }
}
