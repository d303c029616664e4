/*
 * Carries the acquaintance distribution for the edit-acquaintance-distribution command. The
 * distribution starts as a new empty instance, so it is non-null unless a caller assigns null.
 */
using Demands.Application.View.DTO.DocumentDetails;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class EditAcquaintanceDistributionCommandViewDTO : DocumentCommandViewDTO<EditAcquaintanceDistributionCommand>
    {
        public AcquaintanceDistributionViewDTO AcquaintanceDistribution { get; set; } = new AcquaintanceDistributionViewDTO();
    }
}
