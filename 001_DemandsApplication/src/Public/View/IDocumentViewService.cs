using System;
using System.Threading.Tasks;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Documents;

namespace Demands.Application.Public.View
{
    /// <summary>
    /// Document operations for the web UI.
    /// </summary>
    public interface IDocumentViewService
    {
        /// <summary>
        /// Finds the profile the current user acts under for this document.
        /// </summary>
        Task<ProfileViewDTO> GetOperationProfile(Guid documentId);

        /// <summary>
        /// Returns an unsaved edit command for the profile and document type.
        /// </summary>
        Task<EditDocumentCommandViewDTO> Blank(Guid profileId, Guid documentTypeId);

        /// <summary>
        /// Maps a document number to its id.
        /// </summary>
        Task<Guid> GetDocumentId(string number);

        /// <summary>
        /// Called when a document is opened.
        /// </summary>
        Task OnGet(Guid id);

        #region QueryBlank 
        /// <summary>
        /// Метод получения блэнка для создания списка по Id документа-родителя
        /// </summary>
        /// <typeparam name="TQuery">Тип блэнка</typeparam>
        /// <returns>Блэнк для запроса</returns>
        [Obsolete]
        Task<TQuery> GetQueryBlank<TQuery>(Guid documentId) where TQuery : class;
        #endregion
    }
}
