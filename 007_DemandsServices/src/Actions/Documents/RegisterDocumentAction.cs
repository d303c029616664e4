using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    /// <summary>
    /// Registers a saved document: it gets its number and goes on as when sent to approval, so the
    /// triggers start its approval slots, or its implementation when it has none. Types without a
    /// send-to-approvement action send through this one.
    /// </summary>
    public abstract class RegisterDocumentAction<TDocument> : SaveBaseDocumentAction<RegisterDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(RegisterDocumentCommand args, TDocument document)
        {
            // A number already given (for example a reserved one) is kept; a draft holds the Draft number.
            if (document.Number == null || document.Number == DocumentNumber.Draft)
                document.Number = DemandNumberProvider.GetNewNumber();
            document.CreateDate = SystemTime.Now;
            document.State = DocumentState.OnApprovement;
            // Runs after the state change, using today's date.
            DemandNumberProvider.SetSecurityNumberIfPossible(document, SystemTime.Today);
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.Clerk))
                return false;

            return document.State == DocumentState.New;
        }
    }
}
