/*
 * Command to mark profile history as read; it carries only the base fields.
 */
namespace Demands.Application.View.DTO.Command.Users
{
    public class MarkProfileHistoryAsReadCommandViewDTO : CommandViewDTO
    {
    }
}
