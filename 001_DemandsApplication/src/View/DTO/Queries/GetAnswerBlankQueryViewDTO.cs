/*
 * Answer-blank query keyed only by the inherited document identifiers.
 */
namespace Demands.Application.View.DTO.Queries;
public class GetAnswerBlankQueryViewDTO : DocumentQueryViewDTO { }
