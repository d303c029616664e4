/*
 * Empty abstract base that marks classes as view DTOs.
 */
namespace Demands.Application.View.DTO
{
    public abstract class ViewDTO
    {
    }
}
