/*
 * Round-trips the return-to-work-responsibility command through its data DTO. Only the delegation
 * id is kept in the DTO, and the delegation object is recovered afterwards from the command's
 * slot.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class ReturnToWorkResponsibilityDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<ReturnToWorkResponsibilityDocumentCommand, ReturnToWorkResponsibilityDocumentCommandDataDTO>
{
        protected override void ConfigureToDTO(IMappingExpression<ReturnToWorkResponsibilityDocumentCommand, ReturnToWorkResponsibilityDocumentCommandDataDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember
            (
                x => x.DelegationId,
                x => x.MapFrom
                (
                    (c, _) => c.Delegation.Id
                )
            );
        }

        protected override void ConfigureFromDTO(IMappingExpression<ReturnToWorkResponsibilityDocumentCommandDataDTO, ReturnToWorkResponsibilityDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // The delegation cannot be built from the id alone, so it is excluded here and
            // resolved in AfterMap, which AutoMapper runs once member mapping is done; Slot must
            // be set by then.
            config
                .ForMember
                (
                    x => x.Delegation,
                    x => x.Ignore()
                )
                .AfterMap
                (
                    SetDelegation
                );
        }

        /// <summary>
        /// Looks the id up in Slot.Delegations; zero or several matches throw from Single.
        /// </summary>
        private void SetDelegation(ReturnToWorkResponsibilityDocumentCommandDataDTO dataDTO, ReturnToWorkResponsibilityDocumentCommand entity)
        {
            entity.Delegation = entity
                .Slot
                .Delegations
                .Single(x => x.Id == dataDTO.DelegationId);
        }
}
