/*
 * Maps the preapprove command to and from its data DTO. Going out, the preapprovement slot is
 * flattened to its id. Coming in, AutoMapper skips the slot member, and an AfterMap step looks the
 * id up among the preapprovements of the command's approvement slot, which must already be set by
 * then.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class PreapproveDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<PreapproveDocumentCommand, PreapproveDocumentCommandDataDTO>
{
        protected override void ConfigureToDTO(IMappingExpression<PreapproveDocumentCommand, PreapproveDocumentCommandDataDTO> config)
        {
            base.ConfigureToDTO(config);

            config
                .ForMember
                (
                    x => x.PreapprovementSlotId,
                    x => x.MapFrom
                    (
                        (c, _) => c.PreapprovementSlot.Id
                    )
                );
        }

        protected override void ConfigureFromDTO(IMappingExpression<PreapproveDocumentCommandDataDTO, PreapproveDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            config
                .ForMember
                (
                    x => x.PreapprovementSlot,
                    x => x.Ignore()
                )
                .AfterMap
                (
                    SetPreapprovementSlot
                );
        }

        /// <summary>
        /// Single throws if no preapprovement, or more than one, has the DTO's id, so an unknown id
        /// fails the whole mapping rather than leaving the slot null.
        /// </summary>
        private void SetPreapprovementSlot(PreapproveDocumentCommandDataDTO dataDTO, PreapproveDocumentCommand entity)
        {
            entity.PreapprovementSlot = entity
                .ApprovementSlot
                .Preapprovement
                .Single(x => x.Id == dataDTO.PreapprovementSlotId);
        }
}
