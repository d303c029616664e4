// Stand-in for the outside SalazkiUIFormBuilder library: the request a control sends to the server.
namespace SalazkiUIFormBuilder.Requests;

/// <summary>
/// Method and URL of the call; its body is a TData.
/// </summary>
public class HttpRequest<TData>
{
    public string? Method { get; set; }
    public string? Url { get; set; }
}
