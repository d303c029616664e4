using AutoMapper;
using Demands.Application.View.DTO.Discussion;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Extensions;

namespace Demands.Core.Converters.View.Discussion
{
    /// <summary>
    /// A receiver of a discussion message as the screen shows it (the receiver autocomplete): its id,
    /// its kind, the org unit or the employee with his main appointment. Receivers are only shown, so
    /// there is no way back.
    /// </summary>
    public class DiscussionMessageReceiverViewDTOConverter : AutomapperViewDTOConverter<DiscussionMessageReceiver, DiscussionMessageReceiverViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<DiscussionMessageReceiver, DiscussionMessageReceiverViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.ReceiverId, x => x.MapFrom(c => c.GetReceiverId()));
            config.ForMember(x => x.EmployeeMainAppointment, x => x.MapFrom(c => c.Employee == null ? null : c.Employee.MainAppointment));
        }
    }
}
