/*
 * Attaches an answer document to the request document the action runs on, by setting the answer's
 * Request to the request's info and saving it. Only members of a started implementation on an
 * implementable request in Approving or Finished state, with answer-creation permission, may do
 * this; an answer that is missing or already Registered is rejected.
 */
using System.Linq;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Data.API;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    /// <summary>
    /// Non-generic form for plain Document requests.
    /// </summary>
    public sealed class SetAnswerDocumentAction : SetAnswerDocumentAction<Document>
    {
    }

    public abstract class SetAnswerDocumentAction<TDocument> : DocumentAction<SetAnswerDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(SetAnswerDocumentCommand args, TDocument document)
        {
            // Taken before Request is overwritten, so the snapshot holds the answer as it was
            // before this action.
            DocumentStorage.AddOriginalSnapshotForUpdate(args.Answer);
            args.Answer.Request = document.ToInfo();
            DocumentStorage.Update(args.Answer);
        }

        protected override void Validate(SetAnswerDocumentCommand args, TDocument document)
        {
            if (args.Answer == null)
                throw new ValidationException();

            if (args.Answer.State == DocumentState.Registered)
                throw new ValidationException();
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.CanCreateAnswer))
                return false;

            if (!document.State.In(DocumentState.Approving, DocumentState.Finished))
                return false;

            if (!document.Type.AllowImplementation)
                return false;

            return document.StartedImplementation().Any(x => x.GetMembers().Contains(profile.Appointment));
        }
    }
}
