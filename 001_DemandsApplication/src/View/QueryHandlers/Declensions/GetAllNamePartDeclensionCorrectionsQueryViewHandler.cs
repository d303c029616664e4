using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;

namespace Demands.Application.View.QueryHandlers.Declensions;

/// <summary>
/// The stored corrections of last, first and middle names of either gender, ordered by type and
/// nominative.
/// </summary>
public class GetAllNamePartDeclensionCorrectionsQueryViewHandler(IDeclensionDataService declensionDataService) : QueryHandler<GetAllNamePartDeclensionCorrectionsQueryViewDTO>
{
    public override async Task<object> ExecuteAsync(GetAllNamePartDeclensionCorrectionsQueryViewDTO request, CancellationToken ct)
    {
        return (await declensionDataService.GetAllCorrections())
            .Where(x => x.TextType != TextType.Phrase)
            .OrderBy(x => x.TextType).ThenBy(x => x.Nominative)
            .Select(x => x.ToViewDTO())
            .ToList();
    }
}
