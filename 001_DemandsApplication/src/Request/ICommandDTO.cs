namespace Demands.Request
{
    /// <summary>
    /// A request that changes state.
    /// </summary>
    public interface ICommandDTO : IRequestDTO
    {
    }
}
