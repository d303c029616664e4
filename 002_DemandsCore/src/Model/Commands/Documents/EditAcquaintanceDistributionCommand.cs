/*
 * Carries an acquaintance distribution that starts as a fresh instance, so it is not null by
 * default.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands.Documents
{
    public class EditAcquaintanceDistributionCommand : DocumentCommand
    {
        public AcquaintanceDistribution AcquaintanceDistribution { get; set; } = new AcquaintanceDistribution();
    }
}
