using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Комманда установка ссылки запрос на документ
	/// </summary>
	public class SetRequestDocumentCommand :
		DocumentCommand
	{
		/// <summary>
		/// Запрос на документ
		/// </summary>
		public Document Request { get; set; }
	}
}
