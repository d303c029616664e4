/*
 * Applies a full edit to a document and records what changed. If the document is not a draft, it
 * first collects the old holders, marks the document Corrected and clears its workflow state, and
 * only then runs the base edit. Once the edit is done, it adds a diff snapshot built from the
 * generator, which was created from the unedited document. CanExecute decides who may edit based
 * on the document's state, and CreateBlanks returns a saved draft in preference to a fresh blank.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Extensions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

public class EditDocumentAction : EditBaseDocumentAction<EditDocumentCommand>
{
    protected sealed override async Task ExecuteAsync(EditDocumentCommand args)
    {
        var document = args.Document;

        // получение старого снимка соискателей для последующего расчета дельты
        var diffSnapshotGenerator = new DiffSnapshotGenerator(document);

        // если документ не черновик, получаем старый снимок до его сброса
        var diffHolders = new HashSet<Guid>();
        if (document.State != DocumentState.Draft)
        {
            diffHolders = diffSnapshotGenerator.GetHolders(document, args.Profile);
            // The state is set before Reset and the edit, so a document that was Approval or
            // Approved is Corrected from this point on.
            document.State = DocumentState.Corrected;
        }

        // Reset has to run before the base edit, so that the cleared state does not survive into
        // the rebuilt document.
        Reset(args);

        await base.ExecuteAsync(args);

        // добавление новой дельты
        document.AddDiffSnapshot(diffHolders, diffSnapshotGenerator, args.Profile);
    }

    /// <summary>
    /// Clears acquaintance, access, control, scratches and empowerment entirely. Approvement and
    /// implementation slots are only reset here, since the base edit removes and rebuilds them
    /// later.
    /// </summary>
    protected virtual void Reset(EditDocumentCommand args)
    {
        var document = args.Document;
        document.RemoveAcquaintance();
        document.AccessList.Clear();
        document.Control.Clear();
        document.Scratches.Clear();
        document.Empowerment.Clear();
        document.Approvement.ForEach(x => x.Reset());
        document.Implementation.ForEach(x => x.Reset(false));
    }

    /// <summary>
    /// Editing always requires EmployeeAccess. A draft can be edited only by the author's employee.
    /// States other than Draft, Approval, Approved and Corrected are refused.
    /// </summary>
    protected override bool CanExecute(Document document, Profile profile, IProfileContext context)
    {
        if (!context.Permissions.Contains(ProfilePermission.EmployeeAccess))
        {
            return false;
        }

        switch (document.State)
        {
            case DocumentState.Draft:
                return document.AuthorProfile.Employee == profile.Employee;

            case DocumentState.Approval:
            case DocumentState.Approved:
            case DocumentState.Corrected:
                var authorSupervisors = document.AuthorProfile.Appointment.GetSupervisors();

                // Before the first correction, the author's appointment may edit. So may a profile
                // whose appointment owns an inner approvement slot and is among the author's
                // supervisors. For example, the author's department head listed as an inner
                // approver passes this check. After a correction, IsCorrectedBy alone decides.
                return !document.IsCorrected()
                           ? document.AuthorProfile.Appointment == profile.Appointment ||
                             document.GetInnerApprovementSlots().Where(x => x.Owner == profile.Appointment)
                                 .Any(x => authorSupervisors.Contains(x.Owner))
                           : document.IsCorrectedBy(profile);

            default:
                return false;
        }
    }

    public sealed override List<EditDocumentCommand> CreateBlanks(
        Document document,
        Profile profile,
        DocumentCommandDelegation? delegation = null)
    {
        // If a saved draft exists, it is returned alone, and DocumentType is not reassigned on it.
        var commandDraft = document.GetCommandDrafts<EditDocumentCommand>(profile).FirstOrDefault();
        if (commandDraft != null)
        {
            return new List<EditDocumentCommand> { commandDraft };
        }

        var blanks = base.CreateBlanks(document, profile, delegation);

        // Only freshly built blanks get DocumentType set from the document.
        blanks.ForEach(x => x.DocumentType = document.Type);

        return blanks;
    }

    protected override void FillBlank(EditDocumentCommand command)
    {
        var document = command.Document;

        FillBlank(command, document);
    }
}
