using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>
/// No member differs from the base command mapping, so nothing is overridden.
/// </summary>
public class ReturnToWorkDemandCommandApiDTOConverter : DocumentCommandApiDTOConverter<ReturnToWorkDocumentCommand, 
    ReturnToWorkDemandCommandApiDTO>
{
    
}
