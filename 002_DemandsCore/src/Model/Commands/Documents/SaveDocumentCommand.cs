namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда сохранения неотправленного исходящего документа
	/// </summary>
	public class SaveDocumentCommand :
		SaveBaseDocumentCommand
	{
	}
}
