using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Queries.Declensions;
using Demands.Services.Exceptions;
using Demands.Services.LanguageUtils.Declensions;

namespace Demands.Application.View.QueryHandlers.Declensions;

/// <summary>
/// Proposes the six cases of a name part or a phrase as the declension rules give them, so that a
/// correction can start from them; the proposal is not stored and has no id.
/// </summary>
public class GetDeclensionProposalQueryViewHandler(IDeclensionService declensionService) : QueryHandler<GetDeclensionProposalQueryViewDTO>
{
    protected override object Execute(GetDeclensionProposalQueryViewDTO request)
    {
        if (string.IsNullOrWhiteSpace(request.Text))
        {
            throw new ValidationException("Не указан текст для склонения");
        }

        // Cases come in the order of DeclensionCase: nominative to prepositional.
        var cases = declensionService.GetAllDeclensions(request.TextType, request.Text.Trim());
        return new DeclensionCorrectionViewDTO
        {
            TextType = request.TextType,
            Nominative = cases[0],
            Genitive = cases[1],
            Dative = cases[2],
            Accusative = cases[3],
            Instrumental = cases[4],
            Prepositional = cases[5]
        };
    }
}
