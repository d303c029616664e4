namespace Demands.DTO.Search;

public class DocumentSearchOptionsApiDTO : ApiDTO
{
}
