/*
 * Builds follow-up commands from an existing command, reusing its document and profile and
 * carrying or creating a delegation. CreateDelegatedCommand gets a delegation from an empowerment
 * slot and passes it to CreateNestedCommand2, which finds the matching action and picks the blank
 * tied to that delegation. CanPassDelegation tells whether a delegated command may be sent on.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;
using Demands.Services.Triggers;

namespace Demands.Services.Extensions
{
    public static class DocumentCommandExtensions
    {
        private static IDocumentService DocumentService => Service<IDocumentService>.GetInstance();

        public static DocumentCommand? CreateDelegatedCommand<TCommand>(
            this DocumentCommand self, EmpowermentSlot slot)
            where TCommand : IDocumentCommand
        {
            var delegation = slot.CreateDelegationIfPossible<TCommand>(self.Profile);

            if (delegation == null) return null;

            return self.CreateNestedCommand2<TCommand>(delegation);
        }

        public static DocumentCommand? CreateNestedCommand2<TCommand>(
            this DocumentCommand self, DocumentCommandDelegation? delegation = null)
            where TCommand : IDocumentCommand
        {
            var document = self.Document;
            var profile = self.Profile;

            if (document == null || profile == null) return null;

            // Without an explicit delegation the command's own is reused; when one exists, actions
            // are looked up for the receiver's profile.
            delegation ??= self.CommandDelegation;
            profile = delegation == null ? profile : delegation.ReceiverProfile;

            // SingleOrDefault throws if several actions share this command type.
            var action = DocumentService
                .GetAllActionsFor(document, profile)
                .SingleOrDefault(x => x.CommandType == typeof(TCommand));

            if (action == null) return null;

            // The blank must carry the same delegation; with no delegation, a blank without one is
            // chosen.
            return action.CreateBlanks(document, profile, true)
                .FirstOrDefault(x => x.CommandDelegation == delegation);
        }

        public static bool CanPassDelegation<TCommand>(this DocumentCommand self)
            where TCommand : DocumentCommand
        {
            var document = self.Document;
            var profile = self.Profile;

            if (document == null || profile == null) return false;

            // Нет делегирования - позволяем отправлять
            if (self.CommandDelegation == null) return true;

            // Allowed only when the command's profile is among the granters of this command type
            // to the receiver.
            return document
                .GetDelegationGranterProfiles<TCommand>(self.CommandDelegation.ReceiverProfile)
                .Any(x => x.Id == self.Profile.Id);
        }
    }
}
