/*
 * Records a command's draft as an Update or Delete change in ChangeStorage's current list,
 * converted by ToDraftDataDTO.
 */
using Demands.Core.Data.DTO.Commands;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Commands;

namespace Demands.Core.Data.API;

public static class CommandDraftStorage
{
    public static void Upsert(DocumentCommand command)
    {
        ChangeStorage.Update(command.ToDraftDataDTO());
    }

    public static void Delete(DocumentCommand command)
    {
        ChangeStorage.Delete(command.ToDraftDataDTO());
    }
}
