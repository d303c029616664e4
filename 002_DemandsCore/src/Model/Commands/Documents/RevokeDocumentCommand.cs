using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда отзыва документа.
    /// </summary>
    public sealed class RevokeDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Комментарий автора.
        /// </summary>
        public string Comment { get; set; }
    }
}
