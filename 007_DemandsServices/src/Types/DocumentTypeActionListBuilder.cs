/*
 * Builds the set of document actions for a document type. Action instances are resolved from the
 * service provider and folded into a sequence through chained Union and Except calls. GetResult
 * turns that sequence into a set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Services.Types
{
  public sealed class DocumentTypeActionListBuilder
  {
    private readonly IServiceProvider _services;
    /// <summary>
    /// Each call wraps the sequence in another Union or Except. It is enumerated only by GetResult
    /// or by an Override lookup.
    /// </summary>
    private IEnumerable<IDocumentAction> _actions;

    public DocumentTypeActionListBuilder RemoveAll()
    {
      _actions = Enumerable.Empty<IDocumentAction>();
      return this;
    }

    public DocumentTypeActionListBuilder Override<TDocumentAction>()
      where TDocumentAction : IDocumentAction
    {
      // GetRequiredService throws at this call if the action type is not registered, not later at
      // GetResult.
      var action = _services.GetRequiredService<TDocumentAction>();
      // There must be exactly one existing action with the same CommandType. If there is none, the
      // null check throws InvalidOperationException; if there are several, SingleOrDefault throws.
      var existingAction = _actions.SingleOrDefault(x => x.CommandType == action.CommandType)
        ?? throw new InvalidOperationException();
      _actions = _actions.Except(existingAction)
        .Union(action);
      return this;
    }

    public DocumentTypeActionListBuilder Remove<TDocumentAction>()
      where TDocumentAction : IDocumentAction
    {
      _actions = _actions.Except(
        _services.GetRequiredService<TDocumentAction>()
      );
      return this;
    }

    public DocumentTypeActionListBuilder Remove(Type actionType)
    {
      _actions = _actions.Except(
        (IDocumentAction)_services.GetRequiredService(actionType)
      );
      return this;
    }

    public DocumentTypeActionListBuilder Add<TDocumentAction>()
      where TDocumentAction : IDocumentAction
    {
      _actions = _actions.Union(
        _services.GetRequiredService<TDocumentAction>()
      );
      return this;
    }

    public DocumentTypeActionListBuilder Add(Type actionType)
    {
      _actions = _actions.Union(
        (IDocumentAction)_services.GetRequiredService(actionType)
      );
      return this;
    }

    public HashSet<IDocumentAction> GetResult()
    {
      return _actions.ToHashSet();
    }

    public DocumentTypeActionListBuilder(IServiceProvider services)
    {
      _services = services;
      _actions = Enumerable.Empty<IDocumentAction>();
    }
  }
}
