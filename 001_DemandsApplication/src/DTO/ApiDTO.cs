namespace Demands.DTO;

/// <summary>
/// Common base of the objects the public API sends and receives.
/// </summary>
public abstract class ApiDTO
{
}
