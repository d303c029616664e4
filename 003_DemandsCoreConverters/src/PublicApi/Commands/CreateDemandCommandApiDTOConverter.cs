/*
 * Maps the create-demand command with the inherited edit-demand mapping, adding no rules of its
 * own.
 */
using AutoMapper;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class CreateDemandCommandApiDTOConverter : EditBaseDemandCommandApiDTOConverter<CreateDocumentCommand, CreateDemandCommandApiDTO>
    {
    }
}
