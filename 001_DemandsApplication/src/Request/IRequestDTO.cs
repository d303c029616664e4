namespace Demands.Request
{
    /// <summary>
    /// A request sent to the application on behalf of one profile. The request name picks its handler.
    /// </summary>
    public interface IRequestDTO
    {
        string RequestName { get; }

        Guid ProfileId { get; set; }
    }
}
