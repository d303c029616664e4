/*
 * Runs the registered view builders over one shared context, so each builder fills the same
 * DemandsOrganizationView from the same organization and sees what earlier builders added.
 */
using System.Collections.Generic;
using Solo.Toolbox.Chains;

namespace Demands.Services.OrgStructure
{
	public class ViewBuilderChainRunner : ChainRunner<IDemandsOrganizationViewBuilder>
    {
        public ViewBuilderChainRunner(IEnumerable<IDemandsOrganizationViewBuilder> steps) : base(steps)
        {
        }

        /// <summary>
        /// A new view filled from the organization by every builder in turn.
        /// </summary>
        public async Task<DemandsOrganizationView> Build(global::OrgStructure.Model.Organization organization)
        {
            // Each call starts from a new, empty view.
            var context = new DemandsOrganizationViewBuilderContext(new DemandsOrganizationView(), organization);
            await Run(x => x.Execute(context));
            return context.OrgView;
        }
    }
}
