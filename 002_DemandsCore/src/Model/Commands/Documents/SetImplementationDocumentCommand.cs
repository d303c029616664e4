namespace Demands.Core.Model.Commands.Documents
{

	/// <summary>
	/// Команда устанавливает поручения документа
	/// </summary>
	public class SetImplementationDocumentCommand :
		SetImplementationBaseDocumentCommand
	{
	}
}
