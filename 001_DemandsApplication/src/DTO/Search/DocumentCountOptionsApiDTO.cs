namespace Demands.DTO.Search;

public class DocumentCountOptionsApiDTO : ApiDTO
{
}
