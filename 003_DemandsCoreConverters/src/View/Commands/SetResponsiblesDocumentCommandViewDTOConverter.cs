/*
 * Maps the set-responsibles document command and its nested responsible entries to and from view
 * DTOs. Toward the DTO, the document's type decides which options the DTO reports as settable. An
 * after-map step then clears responsibles' comments based on the current user's aggregated
 * profiles. Back from the DTO, the delegation collections are ignored and a null slot is not
 * copied. Each responsible without a delegation id gets a new one.
 */
using System;
using System.Linq;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Signatures;
using Demands.Services;

namespace Demands.Core.Converters.View.Commands
{
    public class SetResponsiblesDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<SetResponsiblesDocumentCommand, SetResponsiblesDocumentCommandViewDTO>
    {
        /// <summary>
        /// Looked up through Service&lt;IUserService&gt; on every access rather than cached in a
        /// field.
        /// </summary>
        private static IUserService UserService => Service<IUserService>.GetInstance();

        public override void Configure(AutoMapper.MapperConfigurationExpression config)
        {
            
            base.Configure(config);

            // Responsible entries map both ways. IsAlreadyImplementing is not filled toward the
            // DTO, and the reverse direction computes DelegationId through GetDelegationId.
            config.CreateMap<SetResponsiblesDocumentCommand.Responsible, SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO>()
                    .ForMember(x => x.IsAlreadyImplementing, x => x.Ignore())
                    .ReverseMap()
                        .ForMember(x => x.DelegationId, e => e.MapFrom(GetDelegationId));
        }

        protected override void ConfigureToDTO(AutoMapper.IMappingExpression<SetResponsiblesDocumentCommand, SetResponsiblesDocumentCommandViewDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.CanSetMultipleResponsibles, e => e.MapFrom(CanSetMultipleResponsibles));
            config.ForMember(x => x.CanSetAutoImplement, e => e.MapFrom(CanSetAutoImplement));
            config.ForMember(x => x.CanSetAllowImplement, e => e.MapFrom(CanSetAllowImplement));
            config.ForMember(x => x.DefaultAllowDelegateOnBehalfOfGranter, e => e.MapFrom(GetDefaultAllowDelegateOnBehalfOfGranter));

            config.AfterMap(AfterMap);
        }

        protected override void ConfigureFromDTO(AutoMapper.IMappingExpression<SetResponsiblesDocumentCommandViewDTO, SetResponsiblesDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            config.ForMember(x => x.RemovedDelegations, x => x.Ignore());
            config.ForMember(x => x.NewDelegations, x => x.Ignore());
            config.ForMember(x => x.IsAutoDelegation, x => x.Ignore());
            // The precondition skips this member when the DTO has no slot, so a null slot never
            // overwrites the command's Slot.
            config.ForMember(x => x.Slot, x => x.PreCondition(static s => s.Slot != null));
        }

        private Guid GetDelegationId(SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO dto, SetResponsiblesDocumentCommand.Responsible entity)
        {
            // An existing id is kept. A responsible without one gets a fresh Guid each time it is
            // mapped.
            return dto.DelegationId ?? Guid.NewGuid();
        }

        private bool? CanSetMultipleResponsibles(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandViewDTO dto)
        {
            // True only when a document exists and its type does not disable multiple delegations.
            // A missing document gives false, not null.
            return command.Document?.Type.DisableMultipleImplementationDelegation == false;
        }

        private bool? CanSetAutoImplement(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandViewDTO dto)
        {

            // Unlike the flag above, a missing document yields null here. Otherwise the result is
            // true exactly when auto-implement is Disabled.
            return command.Document is null ? null : command.Document.Type.AutoImplementBehavior == Model.DocumentTypes.AutoImplementBehavior.Disabled;
        }

        /// <summary>
        /// Returns null here. Derived converters can override this and the hook below to supply a
        /// value.
        /// </summary>
        protected virtual bool? CanSetAllowImplement(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandViewDTO dto)
        {
            return null;
        }

        protected virtual bool? GetDefaultAllowDelegateOnBehalfOfGranter(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandViewDTO dto)
        {
            return null;
        }

        private void AfterMap(SetResponsiblesDocumentCommand command, SetResponsiblesDocumentCommandViewDTO dto)
        {
            var aggregatedUserEmployeeIds = UserService.User.AggregatedProfile.Profiles.Select(x => x.Employee.Id).ToHashSet();
            // The granter is the granter delegation's signer when one exists, otherwise the slot
            // owner. Either path may end in null.
            var granterEmployeeId = dto.GranterDelegation is null ? dto.Slot?.Owner?.Employee?.Id : dto.GranterDelegation?.Signer?.Employee?.Id;

            dto.Responsibles.ForEach(x => x.Comment = GetComment(x));

            string GetComment(SetResponsiblesDocumentCommandViewDTO.ResponsibleViewDTO responsible)
            {
                // For example, if one of the user's profiles is the granter's employee, every
                // comment becomes empty. Otherwise only responsibles whose appointment employee is
                // among the user's profiles lose their comment.
                return aggregatedUserEmployeeIds.Any(x => x == granterEmployeeId || x == responsible.Appointment?.Employee.Id) ? string.Empty : responsible.Comment;
            }
        }
    }
}
