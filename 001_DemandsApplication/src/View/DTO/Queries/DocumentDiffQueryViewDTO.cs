/*
 * Document query that carries a diff view alongside the document ids.
 */
using Demands.Application.View.DTO.Diff;

namespace Demands.Application.View.DTO.Queries;

public class DocumentDiffQueryViewDTO : DocumentQueryViewDTO
{
    public DocumentDiffViewDTO Diff { get; set; }
}
