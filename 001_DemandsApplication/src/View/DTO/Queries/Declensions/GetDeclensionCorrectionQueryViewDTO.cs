/*
 * Query that names a single declension correction by its id.
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Queries.Declensions;

public class GetDeclensionCorrectionQueryViewDTO : QueryViewDTO
{
    public Guid DeclensionCorrectionId { get; set; }
}
