/*
 * Decides whether an employee may download a document: a document with no security classification
 * is open to anyone, and any other document only to the employees in one fixed org group.
 */
using System;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.WellKnown;
using Demands.Services;

namespace Demands.Application;

public static class IOrgGroupServiceExtensions
{
    public static bool CanDownloadRestrictiveDocument(this IOrgGroupService self, Document document, Employee employee)
    {
        if (document.SecurityClassification == SecurityClassification.None) return true;
        // Membership is tested with Contains on the group's employee list, so the result depends
        // on how Employee defines equality.
        return self.GetComposition(OrgGroups.DownloadingRestrictiveDocumentsId).Employees.Contains(employee);
    }
}
