/*
 * Serves as the base class for document triggers that grant access to a document's participants
 * and to the documents it references. Overloads map each slot or delegation kind to a permission
 * naming who grants access, who receives it and for what objective. TryAddAccessPermission appends
 * such a permission to the document's access list. TryGrantAccessToReferences loads each
 * referenced document in its own transaction and issues an access-update command for employees
 * still missing from its list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Triggers.Documents;

namespace Demands.Services.Triggers
{
    /// <summary>
    /// Shortcut for triggers that work on the plain Document type.
    /// </summary>
    public abstract class DocumentAccessTrigger<TCommand> : DocumentAccessTrigger<TCommand, Document> where TCommand : class, IDocumentCommand
    {
    }

    public abstract class DocumentAccessTrigger<TCommand, TDocument> : DocumentTrigger<TCommand, TDocument> where TCommand : class, IDocumentCommand where TDocument : Document
    {
        /// <summary>
        /// Resolved through the service locator each time the property is read, not injected.
        /// </summary>
        private IDocumentService DocumentApi => Core.Service<IDocumentService>.GetInstance();

        protected DocumentAccessPermission GetAccessPermission(ApprovementDelegation delegation)
        {
            // A DocumentReview delegation maps to the Review objective; every other reason maps to
            // Approvement.
            var objective = delegation.Reason == ApprovementDelegationReason.DocumentReview ? DocumentAccessObjective.Review : DocumentAccessObjective.Approvement;
            return GetAccessPermission(delegation.Granter.Employee, delegation.Signer.Employee, objective);
        }

        protected DocumentAccessPermission GetAccessPermission(ImplementationDelegation delegation) =>
            GetAccessPermission(delegation.Granter.Employee, delegation.Signer.Employee, DocumentAccessObjective.Implementation);

        protected DocumentAccessPermission GetAccessPermission(VerificationDelegation delegation) =>
            GetAccessPermission(delegation.Granter.Employee, delegation.Signer.Employee, DocumentAccessObjective.HumanResourceApprovement);

        protected List<DocumentAccessPermission> GetAccessPermissions(ApprovementSlot slot)
        {
            var result = new List<DocumentAccessPermission>
            {
                GetAccessPermission(slot.Document.AuthorProfile.Employee, slot.Owner.Employee, DocumentAccessObjective.Approvement) //Для самого подписывающего, чтобы в последствии следить, что он ознакомился
            };
            // Adds one permission per delegation, granter to signer, so the list holds one entry
            // plus one per delegation.
            slot.Delegations.Select(GetAccessPermission).ForEach(result.Add);
            return result;
        }

        protected DocumentAccessPermission GetAccessPermission(AcquaintanceSlot slot) =>
            GetAccessPermission(slot.Sender.Employee, slot.Owner.Employee, DocumentAccessObjective.Acquaintance);

        protected DocumentAccessPermission GetAccessPermission(PreapprovementSlot slot)
        {
            // A top-level preapproval slot takes its granter from the responsible of its approval
            // slot; a nested one takes it from its parent slot's owner.
            var responsible = slot.Parent == null
                ? slot.ApprovementSlot.GetResponsible()
                : slot.Parent.Owner;
            return GetAccessPermission(responsible.Employee, slot.Owner.Employee, DocumentAccessObjective.Preapprovement);
        }

        protected List<DocumentAccessPermission> GetAccessPermissions(ImplementationSlot slot)
        {
            var result = new List<DocumentAccessPermission>
            {
                GetAccessPermission(slot.Document.AuthorProfile.Employee, slot.Owner.Employee, DocumentAccessObjective.Implementation)    //Для самого подписывающего, чтобы в последствии следить, что он ознакомился
            };
            // Only delegations assigned to an appointment contribute a permission here, unlike the
            // approval-slot overload, which uses every delegation.
            slot.Delegations.Where(x => x.IsAssignedToAppointment()).Select(GetAccessPermission).ForEach(result.Add);
            return result;
        }

        /// <summary>
        /// Stamps the current system time, and stores a missing objective as 0, the enum's default
        /// value.
        /// </summary>
        protected DocumentAccessPermission GetAccessPermission(Employee granter, Employee receiver, DocumentAccessObjective? objective = null) =>
            new DocumentAccessPermission
            {
                Date = SystemTime.Now,
                Granter = granter,
                ReceiverEmployee = receiver,
                Objective = objective ?? 0
            };

        /// <summary>
        /// Returns false without adding when the receiver is the author or already appears in the
        /// access list. For example, if receiver E is already listed, a second permission for E is
        /// rejected even when its objective differs.
        /// </summary>
        protected bool TryAddAccessPermission(Document self, DocumentAccessPermission permission)
        {
            if (permission.ReceiverEmployee == self.AuthorProfile.Employee)
                return false;
            var result = self.AccessList.All(x => x.ReceiverEmployee != permission.ReceiverEmployee);
            if (result)
                self.AccessList.Add(permission);
            return result;
        }
        
        protected async Task TryGrantAccessToReferences(Document document, Profile accessGranterProfile, Employee accessReceiver)
        {
            await TryGrantAccessToReferences(document, accessGranterProfile, new[] {accessReceiver});
        }

        protected async Task TryGrantAccessToReferences(Document document, Profile accessGranterProfile, IEnumerable<Employee> accessReceivers)
        {
            // Each reference gets its own transaction and is reloaded bypassing the cache, so the
            // access check sees current data; the lambda returns the reference for the transaction
            // to persist.
            foreach (var referenceInfo in document.GetReferences())
            {
                await DocumentApi.ExecuteTransaction(referenceInfo.Id, async () =>
                {
                    var reference = await DocumentApi.GetBypassCache(referenceInfo.Id);

                    await TryGrantAccessToReference(reference, accessGranterProfile, accessReceivers);
                    return reference;
                });
            }
        }

        private async Task TryGrantAccessToReference(Document reference, Profile accessGranterProfile, IEnumerable<Employee> accessReceivers)
        {
            // Except also removes duplicate receivers, so each missing employee is granted access
            // once.
            var employeesToGrantAccess = accessReceivers
                .Except(reference.GetEmployeeAccessList().Select(x => x.ReceiverEmployee))
                .ToList();
            if (employeesToGrantAccess.IsEmpty())
                return;
            
            // SingleOrDefault throws if more than one blank is returned.
            var command = DocumentApi.GetCommandsBlanksFor<UpdateAccessDocumentCommand>(reference, accessGranterProfile).SingleOrDefault();
            if (command == null)
                return; //нет прав или не доступна команда;

            // All missing employees go into a single command per reference.
            command.Accessors.AddRange(employeesToGrantAccess);
            await DocumentApi.ExecuteCommand(command);
        }
    }
}
