using System.Collections.Generic;
using System.Threading.Tasks;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Application.View
{
    /// <summary>
    /// Builds signature slot lists by list type.
    /// </summary>
    public interface ISignatureSlotListViewService
    {
        /// <summary>
        /// Возвращает словарь [Тип списка - Список слотов]
        /// </summary>
        Task<Dictionary<SignatureSlotListType, List<BaseSignatureSlotViewDTO>>> GetLists(
            System.Guid documentId,
            IReadOnlyList<SignatureSlotListType> listTypes);

        /// <summary>
        /// Возвращает список доступных типов списков текущему профилю
        /// </summary>
        List<SignatureSlotListType> GetListTypes(Document document, Profile profile);

        /// <summary>
        /// Возвращает список слотов по переданному типу
        /// </summary>
        List<BaseSignatureSlotViewDTO> GetList(Document document, Profile profile, SignatureSlotListType listType);
    }
}
