/*
 * Automatically assigns responsibles when implementation starts, following delegation rules taken
 * from the document and from the overridable GetRules hook. CanExecute and ExecuteAsync both build
 * the same merged rule set. Execution first strips each rule's granter from its own appointment
 * list, then, for every started slot and every valid rule, delegates either from the slot itself
 * or from its matching end-responsible delegations. Each delegation is sent as a
 * SetResponsiblesDocumentCommand through the document service, preceded by a take-in-work command
 * when the slot or delegation was rejected. Subclasses can change matching, the AllowImplement
 * flag and the command through OnSetResponsible.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;
using Demands.Services.Triggers.Documents;

namespace Demands.Services.Triggers
{
    public class StartImplementationAutoDelegateByRulesTrigger : DocumentTrigger<IStartImplementationCommand>
    {
        private IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

        private IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();

        public override int Order => 1;

        /// <summary>
        /// Copied into every Responsible built by CreateSetResponsiblesBlank; subclasses override
        /// it to let auto-assigned responsibles implement.
        /// </summary>
        protected virtual bool AllowImplement => false;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<StartImplementationDocumentTrigger>();
        }

        protected virtual IReadOnlyCollection<ImplementationDelegationRule> GetRules(IStartImplementationCommand args)
        {
            return Array.Empty<ImplementationDelegationRule>();
        }

        /// <summary>
        /// Merges the document rules with GetRules, then keys them by Granter and by Slot, so a
        /// later rule replaces an earlier one with the same key: two rules for granter A leave only
        /// the second. A rule with neither Granter nor Slot is dropped, and a rule with both is
        /// returned twice.
        /// </summary>
        private IReadOnlyCollection<ImplementationDelegationRule> GetInternalRules(IStartImplementationCommand args)
        {
            var rules = (args.Document as IAutoDelegateImplementation)?.ImplementationDelegationRules ?? new List<ImplementationDelegationRule>();
            var appointmentRules = new Dictionary<Appointment, ImplementationDelegationRule>();
            var slotRules = new Dictionary<ImplementationSlot, ImplementationDelegationRule>();
            var unionRules = rules.Union(GetRules(args));

            foreach (var rule in unionRules)
            {
                if (rule.Granter != null)
                    appointmentRules[rule.Granter] = rule;
                if (rule.Slot != null)
                    slotRules[rule.Slot] = rule;
            }

            return appointmentRules.Values.Concat(slotRules.Values).ToArray();
        }

        public override bool CanExecute(IStartImplementationCommand args)
        {
            var rules = GetInternalRules(args);
            // True when at least one rule matches a started slot, either directly or through one
            // of the slot's end-responsible delegations.
            return rules.Any(rule => args.StartedImplementationSlots.Any(slot => MeetOnSlotOrDelegations(slot, rule)));
        }

        protected override async Task ExecuteAsync(IStartImplementationCommand args)
        {
            var rules = GetInternalRules(args);

            // Removing the granter keeps a person from being assigned to themselves. A rule whose
            // only target was its granter then fails IsValid and is skipped. The rule objects are
            // changed in place.
            rules.ForEach(rule => rule.Appointments?.Remove(rule.Granter));

            foreach (var slot in args.StartedImplementationSlots)
            {
                foreach (var delegationRule in rules)
                {
                    if (!IsValid(delegationRule))
                        continue;

                    // A slot that matches is delegated directly; otherwise each end-responsible
                    // delegation of the slot is tested against the same rule.
                    if (Meet(slot, delegationRule))
                    {
                        await Apply(slot, delegationRule);
                    }
                    else
                    {
                        var endResponsiblesDelegations = slot.GetEndResponsiblesDelegations(false);
                        foreach (var delegation in endResponsiblesDelegations)
                        {
                            if (Meet(delegation, delegationRule))
                            {
                                await Apply(delegation, delegationRule);
                            }
                        }
                    }
                }
            }
        }

        protected virtual bool Meet(ImplementationSlot slot, ImplementationDelegationRule delegationRule)
        {
            // A slot that already has delegations never matches, so rules act only on slots that
            // have not been delegated yet.
            if (slot.Delegations.Any())
                return false;

            // A slot-bound rule matches just that slot, ignoring purposes and granter.
            if (delegationRule.Slot != null)
            {
                return delegationRule.Slot == slot;
            }
            
            // An empty purpose list means any purpose.
            if (delegationRule.ApplicableToPurposes.Any() && !delegationRule.ApplicableToPurposes.Contains(slot.Purpose))
                return false;
            return slot.Owner == delegationRule.Granter;
        }

        protected virtual bool Meet(ImplementationDelegation delegation, ImplementationDelegationRule delegationRule)
        {
            // Only leaf delegations, those with no child delegations, can match. The match then
            // also requires the delegation's signer to be the granter.
            if (delegation.GetChildrenDelegations().Any())
                return false;

            if (!delegationRule.ApplicableToPurposes.IsEmpty() && !delegationRule.ApplicableToPurposes.Contains(delegation.Slot.Purpose))
                return false;
            return delegation.Signer == delegationRule.Granter;
        }

        protected Appointment FindSlotAppointment(Core.Model.Documents.Document document, Appointment appointment)
        {
            // Compares both sides through OrActiveIfPossible and returns the owner of the first
            // implementation slot that matches, or null when none does.
            return document.Implementation
                .Where(x => x.Owner.OrActiveIfPossible() == appointment.OrActiveIfPossible())
                .Distinct()
                .FirstOrDefault()
                ?.Owner;
        }

        protected List<Appointment> GetAppointmentsFromEmployees(Guid orgUnitId, params Guid[] employeeIds)
        {
            var employees = EmployeeService.GetEmployees(employeeIds);
            // For each employee, picks an active appointment in the given org unit and prefers a
            // main one. An employee with an active non-main appointment there and a main one
            // elsewhere yields the non-main one. Employees with no such appointment are dropped.
            return employees.Select(x => x
                    .Appointments
                    .Where(a => a.IsActive)
                    .OrderByDescending(a => a.IsMain)
                    .Where(a => a.OrgUnit.Id == orgUnitId)
                    .FirstOrDefault())
                .Where(x => x != null)
                .ToList();
        }

        protected Appointment GetAppointmentFromEmployee(Guid orgUnitId, Guid employeeId)
        {
            return GetAppointmentsFromEmployees(orgUnitId, employeeId).FirstOrDefault();
        }

        private bool MeetOnSlotOrDelegations(ImplementationSlot slot, ImplementationDelegationRule rule)
        {
            var delegations = slot.GetEndResponsiblesDelegations(false);
            return Meet(slot, rule) || delegations.Any(delegation => Meet(delegation, rule));
        }

        private async Task Apply(ImplementationSlot slot, ImplementationDelegationRule rule)
        {
            // The commands run as the slot owner, and a rejected slot is taken back into work
            // first, before responsibles are set.
            var profile = Profile.CreatePersonal(slot.Owner.Employee, slot.Owner);
            if (slot.ImplementationState == ImplementationState.Rejected)
            {
                await DocumentApi.ExecuteCommand(new TakeInWorkDocumentCommand
                {
                    Profile = profile,
                    Document = slot.Document,
                    Slot = slot,
                });
            }
            var command = CreateSetResponsiblesBlank(slot, profile, rule);
            OnSetResponsible(command);
            await DocumentApi.ExecuteCommand(command);
        }

        private async Task Apply(ImplementationDelegation delegation, ImplementationDelegationRule rule)
        {
            var profile = Profile.CreatePersonal(delegation.Signer.Employee, delegation.Signer);
            var slot = delegation.Slot;
            if (delegation.ImplementationState == ImplementationState.Rejected)
            {
                await DocumentApi.ExecuteCommand(new TakeInWorkResponsibilityDocumentCommand
                {
                    Profile = profile,
                    Document = slot.Document,
                    Slot = slot,
                    Delegation = delegation
                });
            }
            var command = CreateSetResponsiblesBlank(slot, profile, rule);
            // Setting GranterDelegation marks the matched delegation as the source of the new
            // responsibles.
            command.GranterDelegation = delegation;
            OnSetResponsible(command);
            await DocumentApi.ExecuteCommand(command);
        }

        private SetResponsiblesDocumentCommand CreateSetResponsiblesBlank(ImplementationSlot slot, Profile profile, ImplementationDelegationRule rule)
        {
            // Each target list is de-duplicated separately and turned into Responsible entries
            // that share the rule's AllowDelegateOnBehalfOfGranter and this trigger's
            // AllowImplement. The command is flagged as an automatic delegation with AutoImplement
            // set.
            return new SetResponsiblesDocumentCommand
            {
                Document = slot.Document,
                Profile = profile,
                IsAutoDelegation = true,
                Slot = slot,
                AutoImplement = true,
                Responsibles = rule.Appointments.Distinct().Select(a => new SetResponsiblesDocumentCommand.Responsible
                {
                    Appointment = a,
                    AllowImplement = AllowImplement,
                    AllowDelegateOnBehalfOfGranter = rule.AllowDelegateOnBehalfOfGranter
                })
                    .Union(rule.OrgUnits.Distinct().Select(u => new SetResponsiblesDocumentCommand.Responsible
                    {
                        OrgUnit = u,
                        AllowImplement = AllowImplement,
                        AllowDelegateOnBehalfOfGranter = rule.AllowDelegateOnBehalfOfGranter
                    }))
                    .Union(rule.OrgGroups.Distinct().Select(g => new SetResponsiblesDocumentCommand.Responsible
                    {
                        OrgGroup = g,
                        AllowImplement = AllowImplement,
                        AllowDelegateOnBehalfOfGranter = rule.AllowDelegateOnBehalfOfGranter
                    }))
                    .ToList(),
            };
        }

        /// <summary>
        /// Hook called just before each SetResponsiblesDocumentCommand is executed, so subclasses
        /// can adjust it; it does nothing by default.
        /// </summary>
        protected virtual void OnSetResponsible(SetResponsiblesDocumentCommand command)
        {
        }

        private static bool IsValid(ImplementationDelegationRule delegationRule)
        {
            // A rule needs at least one target, every listed appointment must be active, and no
            // org unit or group may be deleted. Otherwise the rule is skipped for all slots.
            if (delegationRule.Appointments.IsEmpty() && delegationRule.OrgUnits.IsEmpty() && delegationRule.OrgGroups.IsEmpty())
                return false;
            if (delegationRule.Appointments.All(x => x.IsActive) &&
                !delegationRule.OrgUnits.Any(x => x.IsDeleted) &&
                !delegationRule.OrgGroups.Any(x => x.IsDeleted))
                return true;
            return false;
        }
    }
}
