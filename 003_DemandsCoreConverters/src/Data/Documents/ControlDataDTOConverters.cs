using AutoMapper;
using Demands.Core.Data.DTO;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Signatures;

namespace Demands.Core.Converters.Data.Documents;

/// <summary>
/// A controller of a task: the owner by appointment id, the task and the granting seat by id; the
/// document converter links the task and the granting seat again on load.
/// </summary>
public class ImplementationControlSeatDataDTOConverter : AutomapperDataDTOConverter<ImplementationControlSeat, ImplementationControlSeatDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<ImplementationControlSeat, ImplementationControlSeatDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.OwnerAppointmentId, x => x.MapFrom((c, _) => c.Owner.Id));
		config.ForMember(x => x.ImplementationTaskId, x => x.MapFrom((c, _) => c.ImplementationTask == null ? Guid.Empty : c.ImplementationTask.Id));
		config.ForMember(x => x.GranterSeatId, x => x.MapFrom((c, _) => c.GranterSeat == null ? (Guid?)null : c.GranterSeat.Id));
		config.ForMember(x => x.CreateTime, x => x.MapFrom((c, _) => c.CreateTime ?? default));
		// The seat controls a task, not a slot: the task's id is stored.
		config.ForMember(x => x.ImplementationSlotId, x => x.Ignore());
	}

	protected override void ConfigureFromDTO(IMappingExpression<ImplementationControlSeatDataDTO, ImplementationControlSeat> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Owner, x => x.MapFrom((dto, _) => dto.OwnerAppointmentId.ToAppointment()));
		config.ForMember(x => x.ImplementationTask, x => x.Ignore());
		config.ForMember(x => x.GranterSeat, x => x.Ignore());
	}
}

/// <summary>
/// The verifier's slot: the implementation slot it verifies by id, its delegations with their
/// granter delegation by id; the document converter links the implementation slot on load.
/// </summary>
public class VerificationSlotDataDTOConverter : SignatureSlotDataDTOConverter<VerificationSlot, VerificationSlotDataDTO>
{
	public override void Configure(MapperConfigurationExpression config)
	{
		base.Configure(config);

		config.CreateMap<VerificationDelegation, VerificationDelegationDataDTO>()
			.ForMember(x => x.GranterAppointmentId, x => x.MapFrom((c, _) => c.Granter.Id))
			.ForMember(x => x.SignerAppointmentId, x => x.MapFrom((c, _) => c.Signer == null ? (Guid?)null : c.Signer.Id))
			.ForMember(x => x.GranterDelegationId, x => x.MapFrom((c, _) => c.GranterDelegation == null ? (Guid?)null : c.GranterDelegation.Id));
		config.CreateMap<VerificationDelegationDataDTO, VerificationDelegation>()
			.ForMember(x => x.Granter, x => x.MapFrom((dto, _) => dto.GranterAppointmentId.ToAppointment()))
			.ForMember(x => x.Signer, x => x.MapFrom((dto, _) => dto.SignerAppointmentId.ToAppointment()))
			.ForMember(x => x.GranterDelegation, x => x.Ignore())
			.ForMember(x => x.Slot, x => x.Ignore());
	}

	protected override void ConfigureToDTO(IMappingExpression<VerificationSlot, VerificationSlotDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.ImplementationSlotId, x => x.MapFrom((c, _) => c.ImplementationSlot == null ? Guid.Empty : c.ImplementationSlot.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<VerificationSlotDataDTO, VerificationSlot> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.ImplementationSlot, x => x.Ignore());
		config.AfterMap((dto, slot) =>
		{
			var delegations = slot.Delegations.ToDictionary(x => x.Id);
			foreach (var delegationDto in dto.Delegations)
			{
				delegations[delegationDto.Id].Slot = slot;
				delegations[delegationDto.Id].GranterDelegation = delegationDto.GranterDelegationId is { } granterId ? delegations.GetValueOrDefault(granterId) : null;
			}
		});
	}
}

/// <summary>
/// A controller of the whole document: the supervisor by appointment id.
/// </summary>
public class DocumentControlSeatDataDTOConverter : AutomapperDataDTOConverter<DocumentControlSeat, DocumentControlSeatDataDTO>
{
	protected override void ConfigureToDTO(IMappingExpression<DocumentControlSeat, DocumentControlSeatDataDTO> config)
	{
		base.ConfigureToDTO(config);

		config.ForMember(x => x.SupervisorAppointmentId, x => x.MapFrom((c, _) => c.Supervisor.Id));
	}

	protected override void ConfigureFromDTO(IMappingExpression<DocumentControlSeatDataDTO, DocumentControlSeat> config)
	{
		base.ConfigureFromDTO(config);

		config.ForMember(x => x.Supervisor, x => x.MapFrom((dto, _) => dto.SupervisorAppointmentId.ToAppointment()));
	}
}
