using AutoMapper;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;

namespace Demands.Core.Converters.View.Signatures
{
    /// <summary>
    /// A signature with its signer's profile, as the slot lists show it.
    /// </summary>
    public class SignatureViewDTOConverter : AutomapperViewDTOConverter<Signature, SignatureViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;
    }

    /// <summary>
    /// An approvement slot with its state as text, the one responsible for it now (the last
    /// delegation's signer, else the owner) and the date of that delegation; back from the screen,
    /// the document's slot of that id (none where the screen sent none).
    /// </summary>
    public class ApprovementSlotViewDTOConverter : AutomapperViewDTOConverter<ApprovementSlot, ApprovementSlotViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<ApprovementSlotViewDTO, ApprovementSlot> config)
        {
            config.ConvertUsing((x, _, context) => x == null ? null : ((Document)context.Items["Document"]).Approvement.Single(s => s.Id == x.Id));
        }

        protected override void ConfigureToDTO(IMappingExpression<ApprovementSlot, ApprovementSlotViewDTO> config)
        {
            config.ForMember(x => x.Responsible, x => x.MapFrom(c => c.GetResponsible()));
            config.ForMember(x => x.LastDelegationDate, x => x.MapFrom((c, _) => c.GetLastDelegation() == null ? (DateTime?)null : c.GetLastDelegation().Date));
        }
    }

    /// <summary>
    /// An approved preapprovement shown among the approvement slots: signed, no delegations (no
    /// delegation date) and no digital signature asked.
    /// </summary>
    public class PreapprovementSlotApprovementViewDTOConverter : AutomapperViewDTOConverter<PreapprovementSlot, ApprovementSlotViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<PreapprovementSlot, ApprovementSlotViewDTO> config)
        {
            config.ForMember(x => x.ApprovementState, x => x.MapFrom(c => c.PreapprovementState.ToString()));
            config.ForMember(x => x.Responsible, x => x.MapFrom(c => c.Owner));
            config.ForMember(x => x.DigitalSignatureRequired, x => x.Ignore());
            config.ForMember(x => x.LastDelegationDate, x => x.Ignore());
        }
    }

    /// <summary>
    /// A preapprovement slot; back from the screen, the document's preapprovement slot of that id.
    /// </summary>
    public class PreapprovementSlotViewDTOConverter : AutomapperViewDTOConverter<PreapprovementSlot, PreapprovementSlotViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<PreapprovementSlotViewDTO, PreapprovementSlot> config)
        {
            config.ConvertUsing((x, _, context) => ((Document)context.Items["Document"]).Approvement.SelectMany(s => s.Preapprovement).Single(s => s.Id == x.Id));
        }
    }

    /// <summary>
    /// A coordination (empowerment) slot with its sender; back from the screen, the document's slot
    /// of that id.
    /// </summary>
    public class EmpowermentSlotViewDTOConverter : AutomapperViewDTOConverter<EmpowermentSlot, EmpowermentSlotViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<EmpowermentSlotViewDTO, EmpowermentSlot> config)
        {
            config.ConvertUsing((x, _, context) => ((Document)context.Items["Document"]).Empowerment.Single(s => s.Id == x.Id));
        }

        protected override void ConfigureToDTO(IMappingExpression<EmpowermentSlot, EmpowermentSlotViewDTO> config)
        {
            config.ForMember(x => x.ShowFullScratch, x => x.Ignore());
        }
    }

    /// <summary>
    /// An acquaintance slot; back from the screen, the document's slot of that id (none where the
    /// screen sent none).
    /// </summary>
    public class AcquaintanceSlotViewDTOConverter : AutomapperViewDTOConverter<AcquaintanceSlot, AcquaintanceSlotViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<AcquaintanceSlotViewDTO, AcquaintanceSlot> config)
        {
            config.ConvertUsing((x, _, context) => x == null ? null : ((Document)context.Items["Document"]).Acquaintance.Single(s => s.Id == x.Id));
        }
    }

    /// <summary>
    /// A verification slot with the task of the slot it verifies and its delegations; back from the
    /// screen, the document's slot of that id (none where the screen sent none).
    /// </summary>
    public class VerificationSlotViewDTOConverter : AutomapperViewDTOConverter<VerificationSlot, VerificationSlotViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<VerificationSlotViewDTO, VerificationSlot> config)
        {
            config.ConvertUsing((x, _, context) => x == null ? null : ((Document)context.Items["Document"]).Verification.Single(s => s.Id == x.Id));
        }

        protected override void ConfigureToDTO(IMappingExpression<VerificationSlot, VerificationSlotViewDTO> config)
        {
            config.ForMember(x => x.ImplementationTaskId, x => x.MapFrom(c => c.ImplementationSlot == null || c.ImplementationSlot.Task == null ? (Guid?)null : c.ImplementationSlot.Task.Id));
        }
    }

    /// <summary>
    /// A postponement of a deadline; back from the screen its members are taken as they are, its
    /// times (which the screen does not show) left unset.
    /// </summary>
    public class DeadlinePostponementViewDTOConverter : AutomapperViewDTOConverter<DeadlinePostponement, DeadlinePostponementViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<DeadlinePostponementViewDTO, DeadlinePostponement> config)
        {
            config.ForMember(x => x.ProposalDate, x => x.Ignore());
            config.ForMember(x => x.CreateTime, x => x.Ignore());
        }
    }

    /// <summary>
    /// An implementation slot: its state as text, its task, whether it was edited, whether its
    /// owner's deadline (or predeadline) has passed, its verification and its delegations, and
    /// whether the profile the user acts with holds one of them (and the task of that one); back
    /// from the screen, the document's slot of that id (none where the screen sent none).
    /// </summary>
    public class ImplementationSlotViewDTOConverter : AutomapperViewDTOConverter<ImplementationSlot, ImplementationSlotViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<ImplementationSlotViewDTO, ImplementationSlot> config)
        {
            config.ConvertUsing((x, _, context) => x == null ? null : ((Document)context.Items["Document"]).Implementation.Single(s => s.Id == x.Id));
        }

        protected override void ConfigureToDTO(IMappingExpression<ImplementationSlot, ImplementationSlotViewDTO> config)
        {
            config.ForMember(x => x.IsEdited, x => x.MapFrom(c => c.LastEditTime != null));
            config.ForMember(x => x.IsDeadlineExpired, x => x.MapFrom((c, _) => c.Document.IsDeadlineExpired(c, c.Owner, true)));
            config.ForMember(x => x.IsPredeadlineExpired, x => x.MapFrom((c, _) => c.Document.IsPredeadlineExpired(c, c.Owner, true)));
            config.ForMember(x => x.VerificationSlot, x => x.MapFrom((c, _) => c.Verification.FirstOrDefault()));
            config.ForMember(x => x.HasDelegationForProfile, x => x.MapFrom((c, _) => User != null && c.Delegations.Any(d => d.Signer == Profile.Appointment)));
            config.ForMember(x => x.PersonnalDelegationTaskId, x => x.MapFrom((c, _) => User == null ? null
                : c.Delegations.FirstOrDefault(d => d.Signer == Profile.Appointment && d.Task != null)?.Task!.Id));
            config.ForMember(x => x.PersonalComment, x => x.Ignore());
            config.ForMember(x => x.Badges, x => x.Ignore());
            config.ForMember(x => x.DetailedViewImplementors, x => x.Ignore());
        }
    }

    /// <summary>
    /// A delegation of an implementation slot with its signer's org unit, the comment the user
    /// may see (his own or his granter's), its slot's purpose and whether its signer's deadline (or
    /// predeadline) has passed; back from the screen, the document's delegation of that id (none
    /// where the screen sent none).
    /// </summary>
    public class ImplementationDelegationViewDTOConverter : AutomapperViewDTOConverter<ImplementationDelegation, ImplementationDelegationViewDTO>
    {
        protected override void ConfigureFromDTO(IMappingExpression<ImplementationDelegationViewDTO, ImplementationDelegation> config)
        {
            config.ConvertUsing((x, _, context) => x == null ? null
                : ((Document)context.Items["Document"]).Implementation.SelectMany(s => s.Delegations).Single(d => d.Id == x.Id));
        }

        protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegation, ImplementationDelegationViewDTO> config)
        {
            config.ForMember(x => x.Owner, x => x.MapFrom(c => c.Signer));
            config.ForMember(x => x.PersonalComment, x => x.MapFrom((c, _) => User == null ? null : c.GetPersonalComment(User.AggregatedProfile)));
            config.ForMember(x => x.Purpose, x => x.MapFrom(c => c.Slot.Purpose));
            config.ForMember(x => x.IsDeadlineExpired, x => x.MapFrom((c, _) => c.Signer != null && c.Slot.Document.IsDeadlineExpired(c.Slot, c.Signer, true)));
            config.ForMember(x => x.IsPredeadlineExpired, x => x.MapFrom((c, _) => c.Signer != null && c.Slot.Document.IsPredeadlineExpired(c.Slot, c.Signer, true)));
            // A delegation is not edited in place: a change replaces it with a new one.
            config.ForMember(x => x.IsEdited, x => x.Ignore());
        }
    }
}
