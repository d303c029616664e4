/*
 * Edit-blank query with nothing beyond the document and type ids.
 */
namespace Demands.Application.View.DTO.Queries;

public class GetEditBlankQueryViewDTO : DocumentQueryViewDTO { }
