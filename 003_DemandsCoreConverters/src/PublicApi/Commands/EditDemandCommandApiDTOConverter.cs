/*
 * Binds the edit-demand command and DTO pair to the shared edit mapping.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class EditDemandCommandApiDTOConverter : EditBaseDemandCommandApiDTOConverter<EditDocumentCommand, EditDemandCommandApiDTO>
    {
    }
}
