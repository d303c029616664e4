/*
 * Lets an approver withdraw a signing delegation they granted, while the document is on
 * approvement and their context holds the signature-revocation permission. GetDelegations gathers
 * non-registration delegations granted by the profile's appointment across started approvement
 * slots. CanExecute, Validate and FillBlank all read it, and FillBlank picks the slot of the first
 * one found. Execute removes that grant and every later delegation from the slot and reports them
 * on the command.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Services.Actions.Documents
{
    public sealed class RevokeSignDocumentAction : RevokeSignDocumentAction<Document>
    {

    }

    public abstract class RevokeSignDocumentAction<TDocument> : DocumentAction<RevokeSignDocumentCommand, TDocument>
        where TDocument : Document
    {
        protected override void Execute(RevokeSignDocumentCommand args, TDocument document)
        {
            // Single throws unless the profile's appointment granted exactly one delegation in
            // this slot.
            var granterSignDelegation = args.Slot.Delegations.Single(x => x.Granter == args.Profile.Appointment);
            // Everything dated at or after the grant goes. For example, with delegations dated
            // days 1, 3 and 5 and this profile's grant on day 3, days 3 and 5 are removed and day
            // 1 stays.
            var revokedDelegations = args.Slot.Delegations.Where(x => x.Date >= granterSignDelegation.Date).ToList();
            args.Slot.Delegations.RemoveRange(revokedDelegations);
            args.RevokedDelegations = revokedDelegations;
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.SignatureRevocation))
            {
                return false;
            }

            return document.State == DocumentState.OnApprovement && GetDelegations(document, profile).Any();
        }

        protected override void Validate(RevokeSignDocumentCommand args, TDocument document)
        {
            if (args.Slot is null)
            {
                throw new ValidationException();
            }

            if (GetDelegations(document, args.Profile).All(x => x.Slot != args.Slot))
            {
                throw new ValidationException();
            }
        }

        protected override void FillBlank(RevokeSignDocumentCommand command, TDocument document)
        {
            command.Slot = GetDelegations(document, command.Profile).FirstOrDefault()?.Slot;
        }

        protected virtual IEnumerable<ApprovementDelegation> GetDelegations(TDocument document, Profile profile)
        {
            return document.StartedApprovement()
                .SelectMany(x => x.Delegations)
                .Where(x => x.Reason != ApprovementDelegationReason.Registration)
                .Where(x => x.Granter == profile.Appointment);
        }
    }
}
