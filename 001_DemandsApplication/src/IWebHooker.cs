/*
 * Sends an object to a given URL asynchronously as a web hook.
 */
using System.Threading.Tasks;

namespace Demands.Application
{
    public interface IWebHooker
    {
        Task Send(string url, object dto);
    }
}
