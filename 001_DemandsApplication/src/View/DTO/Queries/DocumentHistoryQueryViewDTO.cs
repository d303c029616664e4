/*
 * Document history query that needs only the inherited document and type ids.
 */
namespace Demands.Application.View.DTO.Queries;

public class DocumentHistoryQueryViewDTO : DocumentQueryViewDTO
{
}
