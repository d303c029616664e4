/*
 * Applies automatic delegation rules when an approvement starts. Rules come from the document, if
 * it implements IAutoDelegateApprovement, merged with those from GetRules, keyed by granter
 * appointment. For every started slot and active rule, a slot with no delegations that is owned by
 * the granter is delegated; otherwise the slot's last delegation is checked, and if the granter
 * signed it, that delegation's slot is delegated. Each delegation runs as a
 * DelegateSignDocumentCommand through the document service under the granter's personal profile.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Documents;
using Demands.Services.Triggers.Documents;
using Demands.Core.Model.Extensions;

namespace Demands.Services.Triggers
{
    public class StartApprovementAutoDelegateByRulesTrigger : DocumentTrigger<IStartApprovementCommand>
    {
        protected IDocumentService DocumentApi => Service<IDocumentService>.GetInstance();

        protected IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();

        public override int Order => 1;

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<StartApprovementDocumentTrigger>();
        }

        protected virtual IReadOnlyCollection<ApprovementDelegationRule> GetRules(IStartApprovementCommand args) => Array.Empty<ApprovementDelegationRule>();

        private IReadOnlyCollection<ApprovementDelegationRule> GetInternalRules(IStartApprovementCommand args)
        {
            // ToDictionary throws if two document rules share a granter; an empty dictionary is
            // used when the document has no rules.
            var documentDelegationRules = (args.Document as IAutoDelegateApprovement)?.ApprovementDelegationRules.ToDictionary(rule => rule.Granter, rule => rule) ?? new Dictionary<Appointment, ApprovementDelegationRule>();
            GetRules(args).ForEach(rule =>
            {
                // A rule from GetRules replaces a document rule with the same granter: document
                // rule for granter A plus an override for A keeps only the override.
                documentDelegationRules[rule.Granter] = rule;
            });
            return documentDelegationRules.Values;
        }

        /// <summary>
        /// Rules whose appointment is inactive are skipped here and in ExecuteAsync.
        /// </summary>
        public override bool CanExecute(IStartApprovementCommand args)
        {
            // True when at least one active rule matches at least one started slot, directly or
            // through its last delegation.
            return GetInternalRules(args).Any(rule =>
            {
                return args.StartedApprovementSlots.Any(slot => MeetOnSlotOrDelegations(slot, rule));
            });
        }

        protected override async Task ExecuteAsync(IStartApprovementCommand args)
        {
            // Inactive rules are filtered once here, matching the check in
            // MeetOnSlotOrDelegations.
            var rules = GetInternalRules(args).Where(rule => rule.Appointment.IsActive).ToList();

            foreach (var slot in args.StartedApprovementSlots)
            {
                foreach (var rule in rules)
                {
                    if (Meet(slot, rule))
                    {
                        // Each delegation is awaited before the next, so commands run one at a
                        // time in slot then rule order.
                        await CreateDelegationCreateCommand(slot, rule);
                    }
                    else
                    {
                        var delegation = slot.GetLastDelegation();
                        // A null last delegation never matches.
                        if (Meet(delegation, rule))
                        {
                            await CreateDelegationCreateCommand(delegation.Slot, rule);
                        }
                    }
                }
            }
        }

        protected List<Appointment> GetAppointmentsFromEmployees(Guid orgUnitId, params Guid[] employeeIds)
            => EmployeeService.GetEmployees(employeeIds)
                .Select(x => x.Appointments.Where(a => a.IsActive).OrderByDescending(a => a.IsMain).Where(a => a.OrgUnit.Id == orgUnitId).FirstOrDefault())
                .Where(x => x != null).ToList();

        /// <summary>
        /// Returns null when the employee has no active appointment in that org unit.
        /// </summary>
        protected Appointment GetAppointmentFromEmployee(Guid orgUnitId, Guid employeeId) => GetAppointmentsFromEmployees(orgUnitId, employeeId).FirstOrDefault();

        private bool Meet(ApprovementSlot slot, ApprovementDelegationRule delegationRule)
        {
            // Once a slot has any delegation, only its last delegation can match.
            if (slot.Delegations.Any())
            {
                return false;
            }
            return slot.Owner == delegationRule.Granter;
        }

        private bool MeetOnSlotOrDelegations(ApprovementSlot slot, ApprovementDelegationRule rule)
        {
            if (!rule.Appointment.IsActive)
            {
                return false;
            }

            return Meet(slot, rule) || Meet(slot.GetLastDelegation(), rule);
        }

        private bool Meet(ApprovementDelegation delegation, ApprovementDelegationRule rule)
        {
            return delegation != null && delegation.Signer == rule.Granter;
        }

        private Task CreateDelegationCreateCommand(ApprovementSlot slot, ApprovementDelegationRule rule)
        {
            var granterProfile = Profile.CreatePersonal(rule.Granter.Employee, rule.Granter);
            // The command runs with the granter's personal profile as the acting profile, and the
            // rule's appointment becomes the signer.
            return DocumentApi.ExecuteCommand(new DelegateSignDocumentCommand
            {
                Document = slot.Document,
                Profile = granterProfile,
                Slot = slot,
                Signer = rule.Appointment,
                AllowDelegateOnBehalfOfGranter = rule.AllowDelegateOnBehalfOfGranter
            });
        }
    }
}
