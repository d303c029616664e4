namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда отмены редактирования документа.
    /// </summary>
    public class RevertEditDocumentCommand : DocumentCommand
    {
    }
}
