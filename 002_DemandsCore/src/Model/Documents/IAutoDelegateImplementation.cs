/*
 * Exposes a get-only list of implementation delegation rules.
 */
using System.Collections.Generic;

namespace Demands.Core.Model.Documents;

public interface IAutoDelegateImplementation
{
    List<ImplementationDelegationRule> ImplementationDelegationRules { get; }
}
