using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands;

/// <summary>
/// The base command mapping covers every member, so no override is needed.
/// </summary>
public class ReturnToWorkResponsibilityDocumentCommandApiDTOConverter : DocumentCommandApiDTOConverter<ReturnToWorkResponsibilityDocumentCommand,
    ReturnToWorkResponsibilityDocumentCommandApiDTO>
{
   
}
