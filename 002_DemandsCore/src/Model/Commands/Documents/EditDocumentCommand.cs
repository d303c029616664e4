namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда редактирования документа.
    /// </summary>
    public sealed class EditDocumentCommand : EditBaseDocumentCommand
    {
    }
}
