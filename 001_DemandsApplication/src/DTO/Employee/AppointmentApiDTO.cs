/*
 * API form of an appointment; it declares no members beyond ApiDTO.
 */
namespace Demands.DTO.Employee;

public class AppointmentApiDTO : ApiDTO
{
}
