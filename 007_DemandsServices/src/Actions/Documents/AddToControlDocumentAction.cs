/*
 * Puts a document under control of the acting profile's appointment. Execute appends a control
 * seat dated with the current system time and exposes it as AddedControlSeat.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;

namespace Demands.Services.Actions.Documents
{
	public sealed class AddToControlDocumentAction : AddToControlDocumentAction<Document>
	{
	}

	public abstract class AddToControlDocumentAction<TDocument> : DocumentAction<AddToControlDocumentCommand, TDocument>
		where TDocument : Document
	{

		protected override void Execute(AddToControlDocumentCommand args, TDocument document)
		{
			DocumentControlSeat controlSeat = new DocumentControlSeat
			{
				Date = SystemTime.Now,
				Supervisor = args.Profile.Appointment
			};
			args.Document.Control.Add(controlSeat);
			args.AddedControlSeat = controlSeat;
		}

	}

}
