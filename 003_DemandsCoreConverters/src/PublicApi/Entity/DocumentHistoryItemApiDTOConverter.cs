using AutoMapper;
using Demands.Core.Model;
using Demands.DTO.DocumentDetails;

namespace Demands.Core.Converters.PublicApi.Entity
{
    /// <summary>
    /// A history item names its command by the command's type name.
    /// </summary>
    public class DocumentHistoryItemApiDTOConverter : AutomapperApiDTOConverter<DocumentHistoryItem, DocumentHistoryItemApiDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<DocumentHistoryItem, DocumentHistoryItemApiDTO> config)
        {
            config.ForMember(x => x.CommandName, x => x.MapFrom(h => h.Command.GetType().Name));
        }
    }
}
