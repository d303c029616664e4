using System.Collections.Generic;
using Solo.Toolbox.Chains;

namespace Demands.Services.OrgStructure
{
	/// <summary>
	/// Runs the view builders as a chain ordered by their IsDependentOn links.
	/// </summary>
	public class ViewBuilderChainRunner : ChainRunner<IDemandsOrganizationViewBuilder>
    {
        public ViewBuilderChainRunner(IEnumerable<IDemandsOrganizationViewBuilder> steps) : base(steps)
        {
        }
    }
}
