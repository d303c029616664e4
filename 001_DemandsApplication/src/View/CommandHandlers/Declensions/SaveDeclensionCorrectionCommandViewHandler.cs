/*
 * Saves a declension correction for administrators only: it requires a nominative form, gives a
 * new correction a fresh id, then queues and saves a change and returns the saved data in view
 * form.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Declensions;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.View.CommandHandlers.Declensions;

/// <summary>
/// Stores a declension correction, a new one when it comes without id; the declension rules read
/// it from then on. Only administrators change corrections.
/// </summary>
public class SaveDeclensionCorrectionCommandViewHandler(IUserService userService) : CommandHandler<SaveDeclensionCorrectionCommandViewDTO>
{
    public override bool CanExecute(Profile profile) => userService.IsAdmin();

    public override async Task<object> ExecuteAsync(SaveDeclensionCorrectionCommandViewDTO request, CancellationToken ct)
    {
        var correction = request.DeclensionCorrection;
        // A null correction fails here too, since correction?.Nominative is then null.
        if (string.IsNullOrWhiteSpace(correction?.Nominative))
        {
            throw new ValidationException("Не указан именительный падеж");
        }

        // An empty id marks a new correction; the id is set before conversion so the saved change
        // and the returned view share it.
        if (correction.Id == Guid.Empty)
        {
            correction.Id = Guid.NewGuid();
        }

        var dataDTO = correction.ToDataDTO();
        ChangeStorage.Add(new SaveDeclensionCorrectionChange { DeclensionCorrection = dataDTO });
        await ChangeStorage.SaveChanges();
        return dataDTO.ToViewDTO();
    }
}
