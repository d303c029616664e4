/*
 * Exposes a get-only list of approvement delegation rules.
 */
using System.Collections.Generic;

namespace Demands.Core.Model.Documents;

public interface IAutoDelegateApprovement
{
    List<ApprovementDelegationRule> ApprovementDelegationRules { get; }
}
