/*
 * Anything that carries a comment string that can be read and written.
 */
namespace Demands.Core.Model
{
    public interface IHaveComment
    {
        string Comment { get; set; }
    }
}
