using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Комманда установка ссылки ответ на документ
	/// </summary>
	public class SetAnswerDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Ответ на документ
		/// </summary>
		public Document Answer { get; set; }
	}
}
