namespace Demands.DTO.Employee;

public class ProfileApiDTO : ApiDTO
{
}
