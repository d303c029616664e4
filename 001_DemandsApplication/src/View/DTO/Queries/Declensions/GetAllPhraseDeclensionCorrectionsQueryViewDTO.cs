/*
 * A parameterless query apart from the profile id inherited from QueryViewDTO.
 */
using Demands.Request;

namespace Demands.Application.View.DTO.Queries.Declensions;

public class GetAllPhraseDeclensionCorrectionsQueryViewDTO : QueryViewDTO
{
}
