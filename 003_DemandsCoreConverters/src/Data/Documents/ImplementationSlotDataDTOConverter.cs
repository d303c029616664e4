using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// The implementor's slot with its delegations: the task, the approvement slot it came from and the
/// slots it follows are stored by id. Back from storage the delegations point at this slot and at
/// their granter delegation again; the task, parent and previous slots are found by the document
/// converter, which holds the document's tasks and slots.
/// </summary>
public class ImplementationSlotDataDTOConverter : SignatureSlotDataDTOConverter<ImplementationSlot, ImplementationSlotDataDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);

		config.CreateMap<DeadlinePostponement, DeadlinePostponementDataDTO>()
			.ForMember(x => x.DecisionMakerAppointmentId, x => x.MapFrom((c, _) => c.DecisionMaker.Id));
		config.CreateMap<DeadlinePostponementDataDTO, DeadlinePostponement>()
			.ForMember(x => x.DecisionMaker, x => x.MapFrom((dto, _) => dto.DecisionMakerAppointmentId.ToAppointment()))
			// Nothing sets the proposal date; it has no stored member.
			.ForMember(x => x.ProposalDate, x => x.Ignore());

		config.CreateMap<ImplementationDelegation, ImplementationDelegationDataDTO>()
			.ForMember(x => x.GranterAppointmentId, x => x.MapFrom((c, _) => c.Granter.Id))
			.ForMember(x => x.SignerAppointmentId, x => x.MapFrom((c, _) => c.Signer == null ? (Guid?)null : c.Signer.Id))
			.ForMember(x => x.SignerOrgUnitId, x => x.MapFrom((c, _) => c.SignerOrgUnit == null ? (Guid?)null : c.SignerOrgUnit.Id))
			.ForMember(x => x.SignerOrgGroupId, x => x.MapFrom((c, _) => c.SignerOrgGroup == null ? (Guid?)null : c.SignerOrgGroup.Id))
			.ForMember(x => x.GranterDelegationId, x => x.MapFrom((c, _) => c.GranterDelegation == null ? (Guid?)null : c.GranterDelegation.Id))
			.ForMember(x => x.TaskId, x => x.MapFrom((c, _) => c.Task == null ? (Guid?)null : c.Task.Id))
			// The title and text are the task's, stored with it; the model has no right to assign oneself.
			.ForMember(x => x.Title, x => x.Ignore())
			.ForMember(x => x.Text, x => x.Ignore())
			.ForMember(x => x.AllowAssignOneself, x => x.Ignore());
		config.CreateMap<ImplementationDelegationDataDTO, ImplementationDelegation>()
			.ForMember(x => x.Granter, x => x.MapFrom((dto, _) => dto.GranterAppointmentId.ToAppointment()))
			.ForMember(x => x.Signer, x => x.MapFrom((dto, _) => dto.SignerAppointmentId.ToAppointment()))
			.ForMember(x => x.SignerOrgUnit, x => x.MapFrom((dto, _) => dto.SignerOrgUnitId.ToOrgUnit()))
			.ForMember(x => x.SignerOrgGroup, x => x.MapFrom((dto, _) => dto.SignerOrgGroupId.ToOrgGroup()))
			.ForMember(x => x.ImplementationState, x => x.MapFrom((dto, _) => dto.ImplementationState ?? default))
			.ForMember(x => x.GranterDelegation, x => x.Ignore())
			.ForMember(x => x.Task, x => x.Ignore())
			.ForMember(x => x.Slot, x => x.Ignore());
	}

	protected override void ConfigureToDTO(IMappingExpression<ImplementationSlot, ImplementationSlotDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.TaskId, x => x.MapFrom((c, _) => c.Task == null ? (Guid?)null : c.Task.Id));
		config.ForMember(x => x.ParentSlotId, x => x.MapFrom((c, _) => c.ParentSlot == null ? Guid.Empty : c.ParentSlot.Id));
		config.ForMember(x => x.PreviousSlotsIds, x => x.MapFrom((c, _) => c.PreviousSlots.Select(s => s.Id).ToList()));
		// What the slot asks for is its task's, stored with the task (TaskId).
		foreach (var name in new[] { "Title", "Text", "Number", "TextStatus", "Description", "Attachments" })
		{
			config.ForMember(name, x => x.Ignore());
		}
	}

	protected override void ConfigureFromDTO(IMappingExpression<ImplementationSlotDataDTO, ImplementationSlot> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Task, x => x.Ignore());
		config.ForMember(x => x.ParentSlot, x => x.Ignore());
		config.ForMember(x => x.PreviousSlots, x => x.Ignore());
		// Read from the document's verification slots.
		config.ForMember(x => x.Verification, x => x.Ignore());
		config.AfterMap((dto, slot) =>
		{
			var delegations = slot.Delegations.ToDictionary(x => x.Id);
			foreach (var delegationDto in dto.Delegations)
			{
				var delegation = delegations[delegationDto.Id];
				delegation.Slot = slot;
				delegation.GranterDelegation = delegationDto.GranterDelegationId is { } granterId ? delegations.GetValueOrDefault(granterId) : null;
			}
		});
	}
}

/// <summary>
/// A task of the document; its attachments map through the attachment converter.
/// </summary>
public class ImplementationTaskDataDTOConverter : AutomapperDataDTOConverter<ImplementationTask, ImplementationTaskDataDTO>
{
}

/// <summary>
/// A file of the document, slot or task, member by member, its name and extension apart from the file
/// name; the nested viewer files are not stored.
/// </summary>
public class AttachmentDataDTOConverter : AutomapperDataDTOConverter<Attachment, AttachmentDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<Attachment, AttachmentDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.NestedAttachments, x => x.Ignore());
		config.ForMember(x => x.Name, x => x.MapFrom((c, _) => Path.GetFileNameWithoutExtension(c.FileName)));
		config.ForMember(x => x.Extension, x => x.MapFrom((c, _) => Path.GetExtension(c.FileName)));
	}

	protected override void ConfigureFromDTO(IMappingExpression<AttachmentDataDTO, Attachment> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.NestedAttachments, x => x.Ignore());
	}
}

/// <summary>
/// A profile stored as its type, real employee and appointment, looked up again in the org structure.
/// </summary>
public class ProfileDataDTOConverter : AutomapperDataDTOConverter<Profile, ProfileDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<Profile, ProfileDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.RealEmployeeId, x => x.MapFrom((c, _) => c.RealEmployee.Id));
		config.ForMember(x => x.AppointmentId, x => x.MapFrom((c, _) => c.Appointment.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<ProfileDataDTO, Profile> config)
	{
		base.ConfigureFromDTO(config);

		config.ConvertUsing((dto, _) => new Profile(dto.Type, Organization.GetEmployee(dto.RealEmployeeId), Organization.GetAppointment(dto.AppointmentId)));
	}
}
