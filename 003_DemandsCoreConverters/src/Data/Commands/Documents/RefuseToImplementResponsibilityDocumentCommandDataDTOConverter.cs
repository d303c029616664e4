/*
 * Maps the refuse-to-implement-responsibility command to and from its data DTO. The delegation is
 * written as its id. When reading, it is left out of member mapping and then picked in AfterMap
 * from the delegations of the command's slot, so Slot must already be set when AfterMap runs.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class RefuseToImplementResponsibilityDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<RefuseToImplementResponsibilityDocumentCommand, RefuseToImplementResponsibilityDocumentCommandDataDTO>
{
        protected override void ConfigureToDTO(IMappingExpression<RefuseToImplementResponsibilityDocumentCommand, RefuseToImplementResponsibilityDocumentCommandDataDTO> config)
        {
            base.ConfigureToDTO(config);

            // Delegation is dereferenced without a null check, so the command must have one to be
            // converted.
            config.ForMember
            (
                x => x.DelegationId,
                x => x.MapFrom
                (
                    (c, _) => c.Delegation.Id
                )
            );
        }

        protected override void ConfigureFromDTO(IMappingExpression<RefuseToImplementResponsibilityDocumentCommandDataDTO, RefuseToImplementResponsibilityDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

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
        /// Single makes a missing or duplicated delegation id throw instead of silently choosing
        /// one.
        /// </summary>
        private void SetDelegation(RefuseToImplementResponsibilityDocumentCommandDataDTO dataDTO, RefuseToImplementResponsibilityDocumentCommand entity)
        {
            entity.Delegation = entity
                .Slot
                .Delegations
                .Single(x => x.Id == dataDTO.DelegationId);
        }
}
