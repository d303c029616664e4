/*
 * Carries only the inherited profile id; the concrete type itself selects the request.
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Queries.Declensions;

public class GetAllNamePartDeclensionCorrectionsQueryViewDTO : QueryViewDTO
{
}
