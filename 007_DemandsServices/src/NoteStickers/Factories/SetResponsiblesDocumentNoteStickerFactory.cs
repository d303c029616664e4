/*
 * Builds the note-sticker texts and remark that a receiver sees for a command that assigns
 * responsibles on a document slot. CanCreate decides whether the receiver is involved at all:
 * through the command's delegation, as the acting appointment, as a newly assigned appointment,
 * through a control seat, or through an org unit or group tied to the same granter delegation.
 * Both text templates are built from a phrase chosen by GetSetResponsiblesPart and passed through
 * ProcessTemplate. GetRemark looks for the receiver's own new delegation in the same order of
 * kinds, appointment, then org unit, then group. Recent accept and take-in-work commands by the
 * same appointment change the wording of the full text.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Profiles;
using Demands.Services.Extensions;
using Demands.Services.LanguageUtils;
using Demands.Services.LanguageUtils.Declensions;
using DeclensionCase = Demands.Core.DeclensionCase;

namespace Demands.Services.NoteStickers.Factories
{
    /// <summary>
    /// Generic argument ties this factory to SetResponsiblesDocumentCommand, so every source it
    /// sees carries that command.
    /// </summary>
    public class SetResponsiblesDocumentNoteStickerFactory : NoteStickerFactory<SetResponsiblesDocumentCommand>
    {
        /// <summary>
        /// Org group service passed in through the constructor; group membership checks in
        /// CanCreate, GetRemark and the receiver phrase go through it.
        /// </summary>
        private IOrgGroupService vm;
        public SetResponsiblesDocumentNoteStickerFactory(IOrgGroupService orgGroupService)
        {
            vm = orgGroupService;
        }
        /// <summary>
        /// Checks run cheapest first and return at the first match. The appointment check on
        /// NewDelegations ignores GranterDelegation, while the org unit and group checks only count
        /// delegations made under the command's own GranterDelegation.
        /// </summary>
        protected override bool CanCreate(NoteStickerSource<SetResponsiblesDocumentCommand> source)
        {
            var delegation = source.HistoryItem.Command?.CommandDelegation;
            if (delegation != null && delegation.ReceiverProfile.Appointment == source.Receiver.Appointment)
            {
                return true;
            }
            if (source.HistoryItem.Profile.Appointment == source.Receiver.Appointment)
            {
                return true;
            }
            if (source.Command.NewDelegations.Where(x => x.IsAssignedToAppointment()).Any(x => x.Signer == source.Receiver.Appointment))
            {
                return true;
            }
            if(source.Document.HasControlSeat(source.Receiver.Appointment, source.Command.Slot))
            {
                return true;
            }
            // Receiver's operating unit plus its ancestors, so a delegation to a parent unit also
            // reaches a receiver in a child unit.
            var orgUnits = source.Receiver.Appointment.OperationOrgUnit.GetOrgUnitAndAncestors();
            bool resultUnit = source.Command.NewDelegations
                .Where(x => x.GranterDelegation == source.Command.GranterDelegation)
                .Where(x => x.IsAssignedToOrgUnit())
                .Select(x => x.SignerOrgUnit)
                .Intersect(orgUnits)
                .Any();
            // Ids of those units plus the receiver's appointment id, handed to
            // CheckGroupHasAnyHolder to test group membership.
            var receiverIds = orgUnits.Select(u => u.Id).Append(source.Receiver.Appointment.Id).ToList();
            bool resultGroup = source.Command.NewDelegations
                .Where(x => x.GranterDelegation == source.Command.GranterDelegation)
                .Where(x => x.IsAssignedToOrgGroup())
                .Select(x => x.SignerOrgGroup)
                .Where(g => vm.CheckGroupHasAnyHolder(g, receiverIds))
                .Any();
            return resultUnit || resultGroup;
        }

        /// <summary>
        /// A profile history text is allowed in every case for this command.
        /// </summary>
        protected override bool CanCreateProfileHistoryText(NoteStickerSource<SetResponsiblesDocumentCommand> source)
        {
            return true;
        }
        /// <summary>
        /// Short form with no acceptance wording and no trailing period.
        /// </summary>
        protected override string GetSimpleTextTemplate(NoteStickerSource<SetResponsiblesDocumentCommand> source, ProfileHistoryItem profileHistoryItem)
        {
            var part = GetSetResponsiblesPart(source);
            var template = "[author] " + part; 
            

            return ProcessTemplate(template, source);
        }
        protected override string GetTextTemplate(NoteStickerSource<SetResponsiblesDocumentCommand> source)
        {
            var part = GetSetResponsiblesPart(source);
            var template = "[author] " + part + ".";
            // Wording changes only if the author accepted the document within the last three
            // minutes. If the document is not yet in Process and there was no recent take-in-work,
            // the text adds that work starts after the addressees approve.
            if (AuthorAcceptRecently(source))
            {
                template = source.Document.State != DocumentState.Process && !AuthorTakeInWorkRecently(source)
                    ? "[author] принял[ending] документ и " + part + ". Документ поступит в работу после согласования адресатами."
                    : "[author] принял[ending] документ в работу и " + part + ".";
            }
            return ProcessTemplate(template, source);
        }
        /// <summary>
        /// Returns null when the receiver has no matching new delegation, or when that delegation
        /// has neither a comment nor a deadline.
        /// </summary>
        protected override string GetRemark(NoteStickerSource<SetResponsiblesDocumentCommand> source)
        {
            // The direct appointment match is not limited to the command's GranterDelegation; the
            // org unit and group fallbacks below are.
            var delegationClosed = source.Command.NewDelegations
                .Where(x => x.IsAssignedToAppointment())
                .FirstOrDefault(x => x.Signer == source.Receiver.Appointment);
            var receiverOrgUnits = source.Receiver.Appointment.OperationOrgUnit.GetOrgUnitAndAncestors();
            if (delegationClosed == null)
            {
                delegationClosed = source.Command.NewDelegations
                    .Where(x => x.GranterDelegation == source.Command.GranterDelegation)
                    .Where(x => x.IsAssignedToOrgUnit())
                    .FirstOrDefault(x => receiverOrgUnits.Contains(x.SignerOrgUnit));
            }
            var receiverIds = receiverOrgUnits.Select(u => u.Id).Append(source.Receiver.Appointment.Id).ToList();
            if (delegationClosed == null)
            {
                delegationClosed = source.Command.NewDelegations
                    .Where(x => x.GranterDelegation == source.Command.GranterDelegation)
                    .Where(x => x.IsAssignedToOrgGroup())
                    .FirstOrDefault(d => vm.CheckGroupHasAnyHolder(d.SignerOrgGroup, receiverIds));
            }
            if (delegationClosed == null)
            {
                return null;
            }
            // The deadline is formatted with the "d MMMM yyyy" pattern under the current culture.
            var deadline = delegationClosed.Deadline.HasValue ? $"(Выполнить до {delegationClosed.Deadline:d MMMM yyyy})" : null;
            if (delegationClosed.Comment == null && deadline == null)
            {
                return null;
            }
            var resultStringBuilder = new System.Text.StringBuilder();

            if (delegationClosed.Comment != null)
            {
                resultStringBuilder.Append(delegationClosed.Comment);
            }

            // A space is inserted only when a comment came first, so comment "X" with deadline D
            // gives "X (Выполнить до D)", and a deadline alone gives "(Выполнить до D)".
            if (deadline != null)
            {
                resultStringBuilder.Append(resultStringBuilder.Length > 0 ? " " + deadline : deadline);
            }

            return resultStringBuilder.ToString();
        }
        // обработка шаблона в зависимости от наличии делегирования 
        private string ProcessTemplate(string template, NoteStickerSource<SetResponsiblesDocumentCommand> source) 
        {
            // When the command carries a CommandDelegation, the history item's employee is passed
            // in two argument positions together with the receiver's real employee. Otherwise the
            // whole profile is passed instead.
            if (source.Command?.CommandDelegation != null)
            {
                var receiver = source.Receiver.RealEmployee;
                return TextEngine.ProcessHistoryTemplate(template, source.HistoryItem.Profile.Employee, source.HistoryItem.Profile.Employee, receiver);
            }
            return TextEngine.ProcessHistoryTemplate(template, source.HistoryItem.Profile, source.Receiver.RealEmployee);
        }
        // обработка шаблонной фразы, связанной с назначением ответственных
        private string GetSetResponsiblesPart(NoteStickerSource<SetResponsiblesDocumentCommand> source)
        {
            // Reads the slot's current Delegations, not just the command's NewDelegations, limited
            // to the command's GranterDelegation and split into three lists by assignee kind.
            var codomainEmployees = source.Command.Slot.Delegations
                .Where(x => x.GranterDelegation == source.Command.GranterDelegation)
                .Where(x => x.IsAssignedToAppointment())
                .Select(x => x.Signer.Employee).ToList();
            var codomainOrgUnits = source.Command.Slot.Delegations
                .Where(x => x.GranterDelegation == source.Command.GranterDelegation)
                .Where(x => x.IsAssignedToOrgUnit())
                .Select(x => x.SignerOrgUnit).ToList();
            var codomainOrgGroup = source.Command.Slot.Delegations
                .Where(x => x.GranterDelegation == source.Command.GranterDelegation)
                .Where(x => x.IsAssignedToOrgGroup())
                .Select(x => x.SignerOrgGroup).ToList();

            var receiver = source.Receiver;
            var receiverOrgUnits = source.Receiver.Appointment.OperationOrgUnit.GetOrgUnitAndAncestors();
            // With no responsibles of any kind, the phrase reads as the author appointing
            // themself, with gender taken from the author's employee.
            if (!codomainEmployees.Any() && !codomainOrgUnits.Any() && !codomainOrgGroup.Any())
            {
                return "назначил[ending] себя " + GetVerb(source.HistoryItem.Profile.Employee) + " по документу";
            }
            var partIfResponsiblesContainReceiver = GetSetResponsiblesPartIfResponsiblesContainReceiver(receiver,
                receiverOrgUnits, source.HistoryItem.Profile.Employee,
                codomainEmployees, codomainOrgUnits, codomainOrgGroup);
            if (partIfResponsiblesContainReceiver != null)
            {
                return partIfResponsiblesContainReceiver;
            }

            var partIfSingleResponsible =
                GetSetResponsiblesPartIfSingleResponsible(codomainEmployees, codomainOrgUnits, codomainOrgGroup);
            if (partIfSingleResponsible != null)
            {
                return partIfSingleResponsible;
            }

            // Fallback for several responsibles that do not include the receiver. Union drops
            // repeated names, so two employees and one unit give three comma-separated entries, or
            // fewer if names repeat.
            var names = codomainEmployees.Select(GetName).Union(codomainOrgUnits.Select(u => u.Name)).Union(codomainOrgGroup.Select(g => g.Name)).ToSeparatedString(", ");
            return "назначил[ending] ответственными по документу " + names;
        }
        // обработка шаблонной фразы, если среди ответственных есть получатель, его подразделение или группа
        private string GetSetResponsiblesPartIfResponsiblesContainReceiver(Profile receiver,
            List<Core.Model.Organization.OrgUnit> receiverOrgUnits,
            Core.Model.Organization.Employee historyItemEmployee,
            List<Core.Model.Organization.Employee> responsiblesEmployees,
            List<Core.Model.Organization.OrgUnit> responsiblesOrgUnits,
            List<OrgGroup> responsiblesOrgGroups)
        {
            // Priority is employee, then org unit, then group. The group check still calls the
            // service even when an earlier match already decided the result.
            var employeeFind = responsiblesEmployees.Any(x => x == receiver.Employee);
            var orgUnitFind = responsiblesOrgUnits.Intersect(receiverOrgUnits).Any();
            var receiverIds = receiverOrgUnits.Select(u => u.Id).Append(receiver.Appointment.Id).ToList();
            var groupFind = responsiblesOrgGroups.Any(g => vm.CheckGroupHasAnyHolder(g, receiverIds));
            if (employeeFind)
            {
                // ReferenceEquals compares object identity, so "себя" is used only when the
                // receiver's Employee is the same instance as the author's; any other match gives
                // "вас".
                var initiative = ReferenceEquals(receiver.Employee, historyItemEmployee) ? "себя" : "вас";
                return $"назначил[ending] {initiative} {GetVerb(receiver.Employee)} по документу";
            }

            if (orgUnitFind)
            {
                return "назначил[ending] ваше подразделение ответственным по документу";
            }
            if (groupFind)
            {
                return "назначил[ending] вашу группу ответственной по документу";
            }
            return null;
        }
        // обработка шаблонной фразы, связанной с назначением единственного ответственного, не являющегося получателем
        private string GetSetResponsiblesPartIfSingleResponsible(List<Core.Model.Organization.Employee> responsiblesEmployees,
            List<Core.Model.Organization.OrgUnit> responsiblesOrgUnits, List<OrgGroup> responsiblesOrgGroups)
        {
            // True only when the three lists hold exactly one item in total, so at most one of the
            // flags below can be true. For example, counts 0, 1, 0 pick the org unit phrase, while
            // 1, 1, 0 return null.
            var result = responsiblesEmployees.Count + responsiblesOrgUnits.Count + responsiblesOrgGroups.Count == 1;
            var employee = result && responsiblesEmployees.Count == 1;
            var orgUnit = result && responsiblesOrgUnits.Count == 1;
            var orgGroup = result && responsiblesOrgGroups.Count == 1;
            if (employee)
            {
                var singeResponsible = responsiblesEmployees.Single();
                var name = GetName(singeResponsible);

                return "назначил[ending] " + GetVerb(singeResponsible) + " по документу " + name;
            }
            if (orgUnit)
            {
                var singeResponsible = responsiblesOrgUnits.Single();
                return "назначил[ending] ответственным по документу подразделение " + singeResponsible.Name;
            }
            if (orgGroup)
            {
                var singeResponsible = responsiblesOrgGroups.Single();
                return "назначил[ending] ответственным по документу " + singeResponsible.Name;
            }
            return null;
        }
        private bool AuthorAcceptRecently(NoteStickerSource<SetResponsiblesDocumentCommand> source)
        {
            var item = source.HistoryItem;
            // Matches by the author's appointment, not by employee, around the history item's
            // date.
            return FindRecentlyHistoryItems<AcceptDocumentCommand>(source.Document, item.Profile.Appointment, item.Date);
        }

        private bool AuthorTakeInWorkRecently(NoteStickerSource<SetResponsiblesDocumentCommand> source)
        {
            var item = source.HistoryItem;
            return FindRecentlyHistoryItems<TakeInWorkDocumentCommand>(source.Document, item.Profile.Appointment, item.Date);
        }
        //В истории документа находит команду определенного типа, что была выполнена автором в пределах последних 3 минут
        bool FindRecentlyHistoryItems<TCommand>(Core.Model.Documents.Document document, Core.Model.Organization.Appointment author, DateTime dateTime)
        {
            // The window is open on both sides and strict: an item 2.5 minutes before or after
            // counts, an item exactly 3 minutes away does not.
            return document.History
                .Where(x => x.Profile.Appointment == author)
                .Where(x => Math.Abs((x.Date-dateTime).TotalMinutes) < 3)
                .Any(x => x.Command is TCommand);    
        }

        /// <summary>
        /// Any gender other than Male gets the feminine form.
        /// </summary>
        private static string GetVerb(Core.Model.Organization.Employee employee)
        {
            return employee.Gender == Core.Model.Organization.Gender.Male ? "ответственным" : "ответственной";
        }

        /// <summary>
        /// Last name with initials in the dative case, as used after "назначил[ending] ... по
        /// документу".
        /// </summary>
        private string GetName(Core.Model.Organization.Employee employee)
        {
            return employee.LastNameWithInitials(Language.Declension, DeclensionCase.Dative);
        }
    }
}
