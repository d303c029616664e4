namespace Demands.Request
{
    /// <summary>
    /// A request as the view sends it and lists it (for example the requests a section offers).
    /// </summary>
    public interface IRequestViewDTO : IRequestDTO
    {
    }
}
