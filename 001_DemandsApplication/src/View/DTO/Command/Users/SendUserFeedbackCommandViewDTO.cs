/*
 * Command that sends a free-text feedback message from the user.
 */
using Demands.Application.View.DTO.Command;

namespace Demands.Application.View.DTO.Command.Users
{
    public class SendUserFeedbackCommandViewDTO : CommandViewDTO
    {
        public string Message { get; set; }
    }
}
