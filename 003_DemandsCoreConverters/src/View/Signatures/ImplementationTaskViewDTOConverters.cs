using AutoMapper;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.DocumentLists;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Signatures;
using Demands.Services.PostNames;

namespace Demands.Core.Converters.View.Signatures
{
    /// <summary>
    /// A task as the implementation screens edit it: its number, title, text and deadline; its
    /// implementors, controllers and verifiers are those of its rows (DocumentImplementorExtensions).
    /// </summary>
    public class ImplementationTaskEditViewDTOConverter : AutomapperViewDTOConverter<ImplementationTask, ImplementationTaskEditViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<ImplementationTask, ImplementationTaskEditViewDTO> config)
        {
            config.ForMember(x => x.Verifier, x => x.Ignore());
            config.ForMember(x => x.VerifierResponsible, x => x.Ignore());
            config.ForMember(x => x.Implementors, x => x.Ignore());
            config.ForMember(x => x.Controllers, x => x.Ignore());
        }

        /// <summary>
        /// A new task from the screen comes without an id: it keeps the new id the task got when made.
        /// </summary>
        protected override void ConfigureFromDTO(IMappingExpression<ImplementationTaskEditViewDTO, ImplementationTask> config)
        {
            config.ForMember(x => x.Id, x => x.Condition(dto => dto.Id != Guid.Empty));
        }
    }

    /// <summary>
    /// One implementor row of a task as the implementation screens edit it: its id, appointment and
    /// purpose. Its deadline, controllers and verifiers are shown with the task, and back from the
    /// screen the rows are made from the task (DocumentImplementorExtensions).
    /// </summary>
    public class DocumentImplementorViewDTOConverter : AutomapperViewDTOConverter<DocumentImplementor, DocumentImplementorViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;
    }

    /// <summary>
    /// A task as the details show it: its number, title, text, deadline and attachments; its state,
    /// badges, implementors, controllers and the user's own deadline are the details handler's.
    /// </summary>
    public class ImplementationTaskViewDTOConverter : AutomapperViewDTOConverter<ImplementationTask, ImplementationTaskViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<ImplementationTask, ImplementationTaskViewDTO> config)
        {
            config.ForMember(x => x.EffectiveDeadline, x => x.Ignore());
            config.ForMember(x => x.ImplementationState, x => x.Ignore());
            config.ForMember(x => x.Badges, x => x.Ignore());
            config.ForMember(x => x.CompactViewImplementorsAppointments, x => x.Ignore());
            config.ForMember(x => x.CompactViewImplementorsOrgUnits, x => x.Ignore());
            config.ForMember(x => x.DetailedViewImplementors, x => x.Ignore());
            config.ForMember(x => x.Controllers, x => x.Ignore());
        }
    }

    /// <summary>
    /// An implementor among a task's implementors: the post of the slot's owner (of the delegation's
    /// signer, or its org unit or group) as the title, the name and org unit under it, the state's
    /// icon and the signature's comment.
    /// </summary>
    public class ImplementationSlotSignatureSlotViewDTOConverter : AutomapperViewDTOConverter<ImplementationSlot, SignatureSlotViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<ImplementationSlot, SignatureSlotViewDTO> config)
        {
            config.ForMember(x => x.Icon, x => x.MapFrom(c => IconViewDTO.ImplementationStates(c.ImplementationState)));
            config.ForMember(x => x.Title, x => x.MapFrom((c, _) => ImplementorSignatureSlot.Title(c.Owner, null, null)));
            config.ForMember(x => x.Subtitles, x => x.MapFrom((c, _) => ImplementorSignatureSlot.Subtitles(c.Owner)));
            config.ForMember(x => x.Comment, x => x.MapFrom(c => c.Signature == null ? null : c.Signature.Comment));
        }
    }

    public class ImplementationDelegationSignatureSlotViewDTOConverter : AutomapperViewDTOConverter<ImplementationDelegation, SignatureSlotViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<ImplementationDelegation, SignatureSlotViewDTO> config)
        {
            config.ForMember(x => x.Icon, x => x.MapFrom(c => IconViewDTO.ImplementationStates(c.ImplementationState)));
            config.ForMember(x => x.Title, x => x.MapFrom((c, _) => ImplementorSignatureSlot.Title(c.Signer, c.SignerOrgUnit, c.SignerOrgGroup)));
            config.ForMember(x => x.Subtitles, x => x.MapFrom((c, _) => ImplementorSignatureSlot.Subtitles(c.Signer)));
            config.ForMember(x => x.Comment, x => x.MapFrom(c => c.Signature == null ? null : c.Signature.Comment));
        }
    }

    /// <summary>
    /// A delegation of a verification slot; back from the screen, the document's delegation of that id
    /// (none where the screen sent an empty one).
    /// </summary>
    public class VerificationDelegationViewDTOConverter : AutomapperViewDTOConverter<VerificationDelegation, VerificationDelegationViewDTO>
    {
        protected override void ConfigureToDTO(IMappingExpression<VerificationDelegation, VerificationDelegationViewDTO> config)
        {
            config.ForMember(x => x.Signature, x => x.Ignore());
            config.ForMember(x => x.ChildDelegation, x => x.Ignore());
        }

        protected override void ConfigureFromDTO(IMappingExpression<VerificationDelegationViewDTO, VerificationDelegation> config)
        {
            config.ConvertUsing((x, _, context) => x == null || x.Id == Guid.Empty ? null
                : ((Document)context.Items["Document"]).Verification.SelectMany(s => s.Delegations).Single(d => d.Id == x.Id));
        }
    }

    internal static class ImplementorSignatureSlot
    {
        private static IPostNameService PostNames => Service<IPostNameService>.GetInstance();

        public static string Title(Appointment appointment, OrgUnit orgUnit, OrgGroup orgGroup) =>
            appointment != null ? PostNames.GetFullPostNameWithOrganization(appointment) : orgUnit?.GetFullName() ?? orgGroup?.Name;

        public static string[] Subtitles(Appointment appointment) =>
            appointment == null ? [] : new[] { appointment.Employee?.GetFullName(), appointment.OrgUnit?.GetFullName() }.Where(x => !string.IsNullOrEmpty(x)).ToArray();
    }
}
