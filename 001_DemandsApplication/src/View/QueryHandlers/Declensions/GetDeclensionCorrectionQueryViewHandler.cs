/*
 * Finds one correction by id within the full list GetAllCorrections returns and converts it to its
 * view DTO.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Core.Data.Interfaces;
using Demands.Services.Exceptions;

namespace Demands.Application.View.QueryHandlers.Declensions;

/// <summary>
/// One stored declension correction; an unknown id is not found.
/// </summary>
public class GetDeclensionCorrectionQueryViewHandler(IDeclensionDataService declensionDataService) : QueryHandler<GetDeclensionCorrectionQueryViewDTO>
{
    public override async Task<object> ExecuteAsync(GetDeclensionCorrectionQueryViewDTO request, CancellationToken ct)
    {
        // If ids repeat, FirstOrDefault takes the first match. No match throws
        // EntityNotFoundException instead of returning null.
        var correction = (await declensionDataService.GetAllCorrections()).FirstOrDefault(x => x.Id == request.DeclensionCorrectionId)
                         ?? throw new EntityNotFoundException("Исправление склонения не найдено");
        return correction.ToViewDTO();
    }
}
