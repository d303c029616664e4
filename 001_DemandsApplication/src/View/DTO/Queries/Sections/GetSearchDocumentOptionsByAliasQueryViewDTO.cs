/*
 * Query that resolves document search options from a string alias.
 */
namespace Demands.Application.View.DTO.Queries.Sections;

public class GetSearchDocumentOptionsByAliasQueryViewDTO : QueryViewDTO
{
    public string Alias { get; set; }
}
