using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда устанавливает поручения документа
	/// </summary>
	public class SetImplementationBaseDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Исполнители документа
		/// </summary>
		public List<DocumentImplementor> Implementors { get; set; } =
			new List<DocumentImplementor>();
	}
}
