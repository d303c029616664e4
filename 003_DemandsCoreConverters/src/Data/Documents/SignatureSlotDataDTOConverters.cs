using AutoMapper;
using Demands.Core.Data.DTO.Signatures;
using Profile = Demands.Core.Model.Profiles.Profile;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// The signature: its signer stored flattened as real employee, profile type and appointment, the
/// power of attorney by id. The scratch list is stored with the document (or its coordination slot)
/// and named here by id; the document converter links it again on load.
/// </summary>
public class SignatureDataDTOConverter : AutomapperDataDTOConverter<Signature, SignatureDataDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);

		config.CreateMap<DigitalSignature, DigitalSignatureDataDTO>().ReverseMap();
	}

	protected override void ConfigureToDTO(IMappingExpression<Signature, SignatureDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.SignerProfileAppointmentId, x => x.MapFrom((c, _) => c.SignerProfile.Appointment.Id));
		config.ForMember(x => x.SignerProfileRealEmployeeId, x => x.MapFrom((c, _) => c.SignerProfile.RealEmployee.Id));
		config.ForMember(x => x.SignerProfileType, x => x.MapFrom((c, _) => c.SignerProfile.Type));
		config.ForMember(x => x.ProcurationId, x => x.MapFrom((c, _) => c.Procuration == null ? (Guid?)null : c.Procuration.Id));
		config.ForMember(x => x.ScratchListId, x => x.MapFrom((c, _) => c.ScratchList == null ? (Guid?)null : c.ScratchList.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<SignatureDataDTO, Signature> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.SignerProfile, x => x.MapFrom((dto, _) =>
			new Profile(dto.SignerProfileType, Organization.GetEmployee(dto.SignerProfileRealEmployeeId), Organization.GetAppointment(dto.SignerProfileAppointmentId))));
		config.ForMember(x => x.Procuration, x => x.MapFrom((dto, _) => dto.ProcurationId.ToProcuration()));
		config.ForMember(x => x.ScratchList, x => x.Ignore());
	}
}

/// <summary>
/// What every slot shares: the owner by appointment id and the purpose as text. The slot's document
/// is not stored; the document converter sets it on load.
/// </summary>
public abstract class SignatureSlotDataDTOConverter<TSlot, TDataDTO> : AutomapperDataDTOConverter<TSlot, TDataDTO>
	where TSlot : SignatureSlot
	where TDataDTO : SignatureSlotDataDTO
{
	protected override void ConfigureToDTO(IMappingExpression<TSlot, TDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.OwnerAppointmentId, x => x.MapFrom((c, _) => c.Owner == null ? Guid.Empty : c.Owner.Id));
		config.ForMember(x => x.SlotPurpose, x => x.MapFrom((c, _) => c.Purpose));
	}

	protected override void ConfigureFromDTO(IMappingExpression<TDataDTO, TSlot> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Document, x => x.Ignore());
		config.ForMember(x => x.Owner, x => x.MapFrom((dto, _) => dto.OwnerAppointmentId == Guid.Empty ? null : Organization.GetAppointment(dto.OwnerAppointmentId)));
		config.ForMember(x => x.Purpose, x => x.MapFrom((dto, _) => dto.SlotPurpose));
	}
}

/// <summary>
/// The approver's slot with its delegations and preapprovers; back from storage the delegations and
/// preapprovement slots point at this slot again, and each preapprover at its parent.
/// </summary>
public class ApprovementSlotDataDTOConverter : SignatureSlotDataDTOConverter<ApprovementSlot, ApprovementSlotDataDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);

		config.CreateMap<ApprovementDelegation, ApprovementDelegationDataDTO>()
			.ForMember(x => x.GranterAppointmentId, x => x.MapFrom((c, _) => c.Granter.Id))
			.ForMember(x => x.SignerAppointmentId, x => x.MapFrom((c, _) => c.Signer == null ? (Guid?)null : c.Signer.Id));
		config.CreateMap<ApprovementDelegationDataDTO, ApprovementDelegation>()
			.ForMember(x => x.Granter, x => x.MapFrom((dto, _) => dto.GranterAppointmentId.ToAppointment()))
			.ForMember(x => x.Signer, x => x.MapFrom((dto, _) => dto.SignerAppointmentId.ToAppointment()))
			.ForMember(x => x.Slot, x => x.Ignore());

		config.CreateMap<PreapprovementSlot, PreapprovementSlotDataDTO>()
			.ForMember(x => x.OwnerAppointmentId, x => x.MapFrom((c, _) => c.Owner == null ? Guid.Empty : c.Owner.Id))
			.ForMember(x => x.SlotPurpose, x => x.MapFrom((c, _) => c.Purpose))
			.ForMember(x => x.ParentId, x => x.MapFrom((c, _) => c.Parent == null ? (Guid?)null : c.Parent.Id))
			.ForMember(x => x.ApprovementSlotId, x => x.MapFrom((c, _) => c.ApprovementSlot == null ? (Guid?)null : c.ApprovementSlot.Id));
		config.CreateMap<PreapprovementSlotDataDTO, PreapprovementSlot>()
			.ForMember(x => x.Document, x => x.Ignore())
			.ForMember(x => x.Owner, x => x.MapFrom((dto, _) => dto.OwnerAppointmentId == Guid.Empty ? null : Organization.GetAppointment(dto.OwnerAppointmentId)))
			.ForMember(x => x.Purpose, x => x.MapFrom((dto, _) => dto.SlotPurpose))
			.ForMember(x => x.Parent, x => x.Ignore())
			.ForMember(x => x.ApprovementSlot, x => x.Ignore());
	}

	protected override void ConfigureToDTO(IMappingExpression<ApprovementSlot, ApprovementSlotDataDTO> config)
	{
		base.ConfigureToDTO(config);

		// The purpose is kept as text in SlotPurpose; the old enum stays empty.
		config.ForMember(x => x.Purpose, x => x.Ignore());
	}

	protected override void ConfigureFromDTO(IMappingExpression<ApprovementSlotDataDTO, ApprovementSlot> config)
	{
		base.ConfigureFromDTO(config);

		config.AfterMap((dto, slot) =>
		{
			slot.Delegations.ForEach(x => x.Slot = slot);
			var preapprovers = slot.Preapprovement.ToDictionary(x => x.Id);
			foreach (var preapproverDto in dto.Preapprovement)
			{
				var preapprover = preapprovers[preapproverDto.Id];
				preapprover.ApprovementSlot = slot;
				preapprover.Parent = preapproverDto.ParentId is { } parentId ? preapprovers.GetValueOrDefault(parentId) : null;
			}
		});
	}
}

/// <summary>
/// The listener's slot: the sender by appointment id and the approvement slot it was sent from by
/// id; the document converter links that slot back on load.
/// </summary>
public class AcquaintanceSlotDataDTOConverter : SignatureSlotDataDTOConverter<AcquaintanceSlot, AcquaintanceSlotDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<AcquaintanceSlot, AcquaintanceSlotDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.ParentSlotId, x => x.MapFrom((c, _) => c.ParentSlot == null ? Guid.Empty : c.ParentSlot.Id));
		config.ForMember(x => x.SenderAppointmentId, x => x.MapFrom((c, _) => c.Sender == null ? Guid.Empty : c.Sender.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<AcquaintanceSlotDataDTO, AcquaintanceSlot> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.ParentSlot, x => x.Ignore());
		config.ForMember(x => x.Sender, x => x.MapFrom((dto, _) => dto.SenderAppointmentId == Guid.Empty ? null : Organization.GetAppointment(dto.SenderAppointmentId)));
	}
}

/// <summary>
/// The coordinator's slot: the sender by appointment id, the delegated commands by their type
/// names, the slot's own scratch list stored within it.
/// </summary>
public class EmpowermentSlotDataDTOConverter : SignatureSlotDataDTOConverter<EmpowermentSlot, EmpowermentSlotDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<EmpowermentSlot, EmpowermentSlotDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.SenderAppointmentId, x => x.MapFrom((c, _) => c.Sender == null ? Guid.Empty : c.Sender.Id));
		config.ForMember(x => x.DelegatedCommandsTypes, x => x.MapFrom((c, _) => c.DelegatedCommandsTypes.Select(t => t.FullName).ToList()));
	}

	protected override void ConfigureFromDTO(IMappingExpression<EmpowermentSlotDataDTO, EmpowermentSlot> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Sender, x => x.MapFrom((dto, _) => dto.SenderAppointmentId == Guid.Empty ? null : Organization.GetAppointment(dto.SenderAppointmentId)));
		config.ForMember(x => x.DelegatedCommandsTypes, x => x.MapFrom((dto, _) => dto.DelegatedCommandsTypes.Select(DocumentHistoryItemDataDTOConverter.GetCommandType).ToList()));
	}
}
