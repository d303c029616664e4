/*
 * Loads every declension correction, keeps those of TextType.Phrase, and returns them as view DTOs
 * sorted by their nominative form.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;

namespace Demands.Application.View.QueryHandlers.Declensions;

/// <summary>
/// The stored corrections of phrases (posts, org unit names), ordered by nominative.
/// </summary>
public class GetAllPhraseDeclensionCorrectionsQueryViewHandler(IDeclensionDataService declensionDataService) : QueryHandler<GetAllPhraseDeclensionCorrectionsQueryViewDTO>
{
    public override async Task<object> ExecuteAsync(GetAllPhraseDeclensionCorrectionsQueryViewDTO request, CancellationToken ct)
    {
        // The filtering and sorting run in memory on the full set GetAllCorrections returns. An
        // empty store gives an empty list.
        return (await declensionDataService.GetAllCorrections())
            .Where(x => x.TextType == TextType.Phrase)
            .OrderBy(x => x.Nominative)
            .Select(x => x.ToViewDTO())
            .ToList();
    }
}
