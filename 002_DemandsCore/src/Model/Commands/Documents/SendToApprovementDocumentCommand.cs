namespace Demands.Core.Model.Commands.Documents
{
	/// <summary>
	/// Команда начать согласование документа
	/// </summary>
	public class SendToApprovementDocumentCommand :
		SendToApprovementBaseDocumentCommand
	{
		/// <summary>
		/// The only member this command adds to its base class; it is left null unless a caller
		/// sets it.
		/// </summary>
		public string DocumentNumber { get; set; }
	}
}
