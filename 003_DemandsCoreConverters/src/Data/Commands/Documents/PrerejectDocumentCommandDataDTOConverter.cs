/*
 * Converts the prereject command to and from its data DTO in the same shape as the preapprove
 * converter. The preapprovement slot travels as an id and is found again, after the other members
 * are mapped, inside entity.ApprovementSlot.Preapprovement.
 */
using System.Linq;
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class PrerejectDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<PrerejectDocumentCommand, PrerejectDocumentCommandDataDTO>
{
        protected override void ConfigureToDTO(IMappingExpression<PrerejectDocumentCommand, PrerejectDocumentCommandDataDTO> config)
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

        protected override void ConfigureFromDTO(IMappingExpression<PrerejectDocumentCommandDataDTO, PrerejectDocumentCommand> config)
        {
            base.ConfigureFromDTO(config);

            // Ignore keeps AutoMapper from trying to fill the slot object from the DTO, which
            // holds only its id; AfterMap then sets it.
            config.ForMember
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
        /// Fails with an exception when the id matches no preapprovement or matches several.
        /// </summary>
        private void SetPreapprovementSlot(PrerejectDocumentCommandDataDTO dataDTO, PrerejectDocumentCommand entity)
        {
            entity.PreapprovementSlot = entity
                .ApprovementSlot
                .Preapprovement
                .Single(x => x.Id == dataDTO.PreapprovementSlotId);
        }
}
