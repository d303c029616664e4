using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда удаления документа из системы учета.
    /// </summary>
    public sealed class DeleteDocumentCommand : DocumentCommand
    {
    }
}
