namespace Demands.DTO.Search;

public class DocumentListItemApiDTO : ApiDTO
{
}
