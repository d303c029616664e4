using AutoMapper;
using Demands.Core.Data.DTO.Discussion;
using Demands.Core.Model.Discussion;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// A message of a document's discussion: its sender stored flattened as real employee, profile type
/// and appointment, the receivers as the details converter maps them (org unit or employee by id),
/// the quoted message nested with its id, the attachments through their own converter. Back from
/// storage each readout points at its message again.
/// </summary>
public class DiscussionMessageDataDTOConverter : AutomapperDataDTOConverter<DiscussionMessage, DiscussionMessageDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<DiscussionMessage, DiscussionMessageDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.SenderProfileRealEmployeeId, x => x.MapFrom((c, _) => c.SenderProfile!.RealEmployee.Id));
		config.ForMember(x => x.SenderProfileType, x => x.MapFrom((c, _) => c.SenderProfile!.Type));
		config.ForMember(x => x.SenderProfileAppointmentId, x => x.MapFrom((c, _) => c.SenderProfile!.Appointment.Id));
		config.ForMember(x => x.QuoteId, x => x.MapFrom((c, _) => c.Quote == null ? (Guid?)null : c.Quote.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DiscussionMessageDataDTO, DiscussionMessage> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.SenderProfile, x => x.MapFrom((dto, _) =>
			new Profile(dto.SenderProfileType, Organization.GetEmployee(dto.SenderProfileRealEmployeeId), Organization.GetAppointment(dto.SenderProfileAppointmentId))));
		config.AfterMap((_, message) => message.Readouts.ForEach(x => x.Message = message));
	}
}

/// <summary>
/// A reading of a message: the reader stored flattened as the sender is, the message by id.
/// </summary>
public class DiscussionMessageReadoutDataDTOConverter : AutomapperDataDTOConverter<DiscussionMessageReadout, DiscussionMessageReadoutDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<DiscussionMessageReadout, DiscussionMessageReadoutDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.ReaderProfileRealEmployeeId, x => x.MapFrom((c, _) => c.ReaderProfile!.RealEmployee.Id));
		config.ForMember(x => x.ReaderProfileType, x => x.MapFrom((c, _) => c.ReaderProfile!.Type));
		config.ForMember(x => x.ReaderProfileAppointmentId, x => x.MapFrom((c, _) => c.ReaderProfile!.Appointment.Id));
		config.ForMember(x => x.MessageId, x => x.MapFrom((c, _) => c.Message == null ? Guid.Empty : c.Message.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DiscussionMessageReadoutDataDTO, DiscussionMessageReadout> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.ReaderProfile, x => x.MapFrom((dto, _) =>
			new Profile(dto.ReaderProfileType, Organization.GetEmployee(dto.ReaderProfileRealEmployeeId), Organization.GetAppointment(dto.ReaderProfileAppointmentId))));
		// The message sets itself on its readouts when it is read back.
		config.ForMember(x => x.Message, x => x.Ignore());
	}
}
