/*
 * Query asking for a declension proposal for the given text, interpreted according to its
 * TextType.
 */
using Demands.Core.Model;
using Demands.Request;

namespace Demands.Application.View.DTO.Queries.Declensions;

public class GetDeclensionProposalQueryViewDTO : QueryViewDTO
{
    // NamePart or Phrase
    public TextType TextType { get; set; }
    public string Text { get; set; }
}
