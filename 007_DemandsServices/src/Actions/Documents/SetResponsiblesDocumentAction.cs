using System.Collections.Generic;
using System.Linq;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
    /// <summary>
    /// Non-generic form of the responsibles action for plain documents.
    /// </summary>
    public sealed class SetResponsiblesDocumentAction : SetResponsiblesDocumentAction<Document>
    {
    }

    /// <summary>
    /// Sets the full list of responsibles directly under the granter: the slot owner (no granter
    /// delegation) or the signer of a started delegation of the slot. Responsibles missing from
    /// the list lose their delegation together with everything delegated on from it; listed ones
    /// keep their delegation (matched by DelegationId) with the new terms; the rest get new ones.
    /// </summary>
    public abstract class SetResponsiblesDocumentAction<TDocument>
        : DocumentAction<SetResponsiblesDocumentCommand, TDocument>, ISetResponsiblesDocumentAction
        where TDocument : Document
    {
        protected override void Execute(SetResponsiblesDocumentCommand args, TDocument document)
        {
            var slot = args.Slot;
            var existing = GetCurrentDelegations(slot, args.GranterDelegation);
            var listedIds = args.Responsibles.Select(x => x.DelegationId).ToHashSet();

            foreach (var delegation in existing.Where(x => !listedIds.Contains(x.Id)))
            {
                var removed = delegation.GetAllChildrenDelegations();
                removed.Insert(0, delegation);
                removed.ForEach(x => x.RemoveTask());
                slot.Delegations.RemoveRange(removed);
                args.RemovedDelegations.AddRange(removed);
            }

            foreach (var responsible in args.Responsibles)
            {
                var delegation = existing.SingleOrDefault(x => x.Id == responsible.DelegationId);
                if (delegation == null)
                {
                    delegation = CreateDelegation(args, responsible);
                    slot.Delegations.Add(delegation);
                    args.NewDelegations.Add(delegation);
                }

                delegation.Deadline = responsible.Deadline;
                delegation.Comment = responsible.Comment;
                delegation.AllowImplement = responsible.AllowImplement;
                delegation.AllowDelegateOnBehalfOfGranter = responsible.AllowDelegateOnBehalfOfGranter;
                SetTask(delegation, responsible);
            }
        }

        private static ImplementationDelegation CreateDelegation(SetResponsiblesDocumentCommand args, SetResponsiblesDocumentCommand.Responsible responsible)
        {
            var delegation = new ImplementationDelegation
            {
                Id = responsible.DelegationId,
                Granter = args.GranterDelegation?.Signer ?? args.Slot.Owner,
                Date = SystemTime.Now,
                Signer = responsible.Appointment,
                SignerOrgUnit = responsible.OrgUnit,
                SignerOrgGroup = responsible.OrgGroup,
                Slot = args.Slot,
                GranterDelegation = args.GranterDelegation,
                // Waits for the responsible to take it in work, unless the command takes the new
                // delegations in work at once; one given to a unit or a group has nobody to take it
                // in work, so it starts at once for its members to take it on themselves.
                ImplementationState = ImplementationState.Pending
            };

            if (args.AutoImplement || responsible.Appointment == null)
                delegation.Start();

            return delegation;
        }

        /// <summary>
        /// A blank title drops the delegation's own task; otherwise the task is created or renamed.
        /// </summary>
        private static void SetTask(ImplementationDelegation delegation, SetResponsiblesDocumentCommand.Responsible responsible)
        {
            if (responsible.DelegationTitle.IsNullOrWhiteSpace())
            {
                delegation.RemoveTask();
                return;
            }

            var task = delegation.Task ?? delegation.SetTask(responsible.DelegationTitle);
            task.Title = responsible.DelegationTitle;
            task.Text = responsible.DelegationText;
        }

        protected override bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            if (!context.Permissions.Contains(ProfilePermission.SetResponsibles))
                return false;

            if (!document.State.In(DocumentState.Approving, DocumentState.Implementing))
                return false;

            return GetGranters(document, profile).Any();
        }

        protected override void Validate(SetResponsiblesDocumentCommand args, TDocument document)
        {
            if (args.Slot == null)
                throw new ValidationException();

            if (!GetGranters(document, args.Profile).Contains((args.Slot, args.GranterDelegation)))
                throw new ValidationException();

            // Each responsible is exactly one of an appointment, an org unit or an org group.
            if (args.Responsibles.Any(x => new object[] { x.Appointment, x.OrgUnit, x.OrgGroup }.Count(o => o != null) != 1))
                throw new ValidationException("Не указан ответственный");

            if (args.Responsibles.Select(x => x.DelegationId).Distinct().Count() != args.Responsibles.Count)
                throw new ValidationException();

            if (args.Responsibles.Where(x => x.Appointment != null).GroupBy(x => x.Appointment).Any(x => x.Count() > 1)
                || args.Responsibles.Where(x => x.OrgUnit != null).GroupBy(x => x.OrgUnit).Any(x => x.Count() > 1)
                || args.Responsibles.Where(x => x.OrgGroup != null).GroupBy(x => x.OrgGroup).Any(x => x.Count() > 1))
                throw new ValidationException("Ответственный указан дважды");

            // The granter does not delegate to themselves.
            var granter = args.GranterDelegation?.Signer ?? args.Slot.Owner;
            if (args.Responsibles.Any(x => x.Appointment == granter))
                throw new ValidationException("Нельзя назначить ответственным себя");
        }

        protected override List<SetResponsiblesDocumentCommand> CreateBlanks(TDocument document, Profile profile,
            DocumentCommandDelegation delegation = null)
        {
            return GetGranters(document, profile)
                .Select(x =>
                {
                    var command = new SetResponsiblesDocumentCommand
                    {
                        Document = document,
                        Profile = profile,
                        CommandDelegation = delegation,
                        Slot = x.Slot,
                        GranterDelegation = x.GranterDelegation
                    };
                    FillResponsibles(command);
                    return command;
                })
                .ToList();
        }

        /// <summary>
        /// Fills a blank built by the caller for the slot: the granter the profile acts as on it and
        /// the responsibles currently under that granter.
        /// </summary>
        public void FillBlank(SetResponsiblesDocumentCommand command, ImplementationSlot slot)
        {
            command.Slot = slot;
            command.GranterDelegation = GetGranters((TDocument)command.Document, command.Profile)
                .Where(x => x.Slot == slot)
                .Select(x => x.GranterDelegation)
                .FirstOrDefault();
            FillResponsibles(command);
        }

        private static void FillResponsibles(SetResponsiblesDocumentCommand command)
        {
            command.Responsibles = GetCurrentDelegations(command.Slot, command.GranterDelegation)
                .Select(x => new SetResponsiblesDocumentCommand.Responsible(x))
                .ToList();
        }

        /// <summary>
        /// The delegations given directly by the granter that are not finished yet.
        /// </summary>
        private static List<ImplementationDelegation> GetCurrentDelegations(ImplementationSlot slot, ImplementationDelegation granterDelegation)
        {
            return slot.Delegations
                .Where(x => x.GranterDelegation == granterDelegation)
                .Where(x => x.IsPendingOrStarted())
                .ToList();
        }

        /// <summary>
        /// The started slots the profile owns (granting as the owner) and the started delegations it
        /// signs (granting as their signer).
        /// </summary>
        protected virtual IEnumerable<(ImplementationSlot Slot, ImplementationDelegation GranterDelegation)> GetGranters(TDocument document, Profile profile)
        {
            foreach (var slot in document.StartedImplementation())
            {
                if (slot.Owner == profile.Appointment)
                    yield return (slot, null);

                foreach (var delegation in slot.StartedDelegations().Where(x => x.Signer == profile.Appointment))
                    yield return (slot, delegation);
            }
        }
    }
}
