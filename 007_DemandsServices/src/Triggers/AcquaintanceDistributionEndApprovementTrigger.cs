/*
 * When a document's approval ends with it approved and it carries an acquaintance distribution,
 * this trigger sends the document to the people in that distribution for acquaintance. It
 * subscribes to EndApprovementDocumentTrigger, and CanExecute gates it on the approved state and a
 * non-empty distribution. ExecuteAsync builds the appointment list and fills a
 * send-to-acquaintance command blank obtained for the author's profile. It runs that command
 * through the document service only when an action is available and that action reports at least
 * one appointment to acquaint.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services.Actions.Documents;
using Demands.Services.Triggers.Documents;

namespace Demands.Services.Triggers
{
    public class AcquaintanceDistributionEndApprovementTrigger : DocumentTrigger<IEndApprovementCommand, Document>
    {
        private IDocumentService DocumentService { get; }
        private IEmployeeService EmployeeService { get; }

        public AcquaintanceDistributionEndApprovementTrigger(IDocumentService documentService, IEmployeeService employeeService)
        {
            DocumentService = documentService;
            EmployeeService = employeeService;
        }

        public override void Subscribe(IDocumentTriggerSubscriptionBuilder builder)
        {
            builder.Add<EndApprovementDocumentTrigger>();
        }

        /// <summary>
        /// Both conditions must hold: the state is read from the command's document, and the
        /// distribution check uses the document passed to the trigger.
        /// </summary>
        protected override bool CanExecute(IEndApprovementCommand args, Document document) => 
            args.Document.State == DocumentState.Approved
            && HasAcquaintanceDistribution(document);

        protected override async Task ExecuteAsync(IEndApprovementCommand args, Document document)
        {
            var distribution = GetAcquaintanceDistributionAppointments(document);
            // A blank is produced only if the author's profile may send the document to
            // acquaintance; without one the trigger silently does nothing.
            var command = DocumentService.GetCommandsBlanksFor<SendToAcquaintanceDocumentCommand>(document, document.AuthorProfile).FirstOrDefault();
            if (command == null)
                return;

            command.AcquaintanceAppointments = distribution;
            // The action is resolved for the command's own profile, and its
            // GetAppointmentsToAcquaint result decides whether there is anyone left to send to.
            var action = (ISendToAcquaintanceDocumentAction)DocumentService.GetActionFor<SendToAcquaintanceDocumentCommand>(document, command.Profile);
            if (action == null)
                return;
            // Skips execution when the action filters every distributed appointment out, so an
            // empty send is never issued.
            if (action.GetAppointmentsToAcquaint(command).IsEmpty())
                return;

            await DocumentService.ExecuteCommand(command);
        }

        /// <summary>
        /// Takes the boss appointment of each distributed org unit that has a boss, keeps only
        /// active ones whose employee is registered, unions in the explicitly listed appointments,
        /// and drops anyone whose employee already owns an acquaintance slot. For example, with
        /// unit A whose boss X is active and registered, plus listed appointment Y already
        /// acquainted, the result is [X].
        /// </summary>
        protected virtual List<Appointment> GetAcquaintanceDistributionAppointments(Document document) =>
            document
                .AcquaintanceDistribution.OrgUnits.Where(x => x.HasBoss).Select(x => x.BossAppointment)
                .Where(x => x.IsActive && EmployeeService.IsRegistered(x.Employee))
                .Union(document.AcquaintanceDistribution.Appointments)
                .Distinct()
                .ExceptBy(document.Acquaintance.Select(x => x.Owner.Employee.Id), x => x.Employee.Id)
                .ToList();

        /// <summary>
        /// True when either the listed appointments or the listed org units are non-empty.
        /// </summary>
        private static bool HasAcquaintanceDistribution(Document document) =>
            document.AcquaintanceDistribution.Appointments.Any()
            || document.AcquaintanceDistribution.OrgUnits.Any();
    }
}
