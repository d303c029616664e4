/*
 * Entity recording who granted access to a document, to whom and for what objective. ReceiverType
 * chooses whether the employee or the org unit receiver applies. ToString gives the granter's
 * initials, an arrow, the receiver, and the objective in parentheses.
 */
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using System;

namespace Demands.Core.Model
{
    public class DocumentAccessPermission : Entity, IReadOnlyDocumentAccessPermission
    {
        public DateTime Date { get; set; }
        public Employee Granter { get; set; } = null!;
        public Employee? ReceiverEmployee { get; set; } = null!;
        public OrgUnit? ReceiverOrgUnit { get; set; } = null!;
        public DocumentAccessPermissionReceiverType ReceiverType { get; set; }
        public DocumentAccessObjective Objective { get; set; }

        public override string ToString()
        {
            // Each branch reads only the receiver its ReceiverType implies and assumes it is set;
            // any other receiver type prints the enum name in its place.
            return ReceiverType switch
            {
                DocumentAccessPermissionReceiverType.Employee => $"{Granter.GetInitialsWithLastName()}->{ReceiverEmployee!.GetInitialsWithLastName()}({Objective})",
                DocumentAccessPermissionReceiverType.OrgUnit => $"{Granter.GetInitialsWithLastName()}->{ReceiverOrgUnit!.Name}({Objective})",
                _ => $"{Granter.GetInitialsWithLastName()}->{ReceiverType}({Objective})"
            };
        }
    }
}
