namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда регистрации документа.
    /// </summary>
    public class RegisterDocumentCommand : SaveBaseDocumentCommand
    {
    }
}
