/*
 * Removes one declension correction by id. CanExecute lets only administrators run the command.
 * ExecuteAsync finds the correction among all stored ones, deletes it through ChangeStorage,
 * saves, and returns the id it was given.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.Declensions;
using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Declensions;

/// <summary>
/// Deletes a stored declension correction, so the rules decline that text by endings again. Only
/// administrators change corrections.
/// </summary>
public class RemoveDeclensionCorrectionCommandViewHandler(IUserService userService, IDeclensionDataService declensionDataService)
    : CommandHandler<RemoveDeclensionCorrectionCommandViewDTO>
{
    public override bool CanExecute(Profile profile) => userService.IsAdmin();

    public override async Task<object> ExecuteAsync(RemoveDeclensionCorrectionCommandViewDTO request, CancellationToken ct)
    {
        // All corrections are loaded and searched in memory; an unknown id throws
        // EntityNotFoundException before anything is deleted.
        var correction = (await declensionDataService.GetAllCorrections()).FirstOrDefault(x => x.Id == request.DeclensionCorrectionId)
                         ?? throw new EntityNotFoundException("Исправление склонения не найдено");
        ChangeStorage.Delete(correction);
        await ChangeStorage.SaveChanges();
        // The id from the request is returned, so the caller can drop that correction from its
        // list.
        return request.DeclensionCorrectionId;
    }
}
