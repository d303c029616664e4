/*
 * Validation checks for outer and inner-employee approvers picked by an author profile. Each
 * returns false and sets an error text when it rejects.
 */
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Services.Actions.Documents;

public interface ISendToApprovementDocumentAction
{
    bool ValidateOuterApprover(Appointment outerApprover, Profile authorProfile, out string error);
    bool ValidateInnerEmployeeApprover(Appointment innerEmployeeApprover, Profile authorProfile, out string error);
}
