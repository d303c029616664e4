/*
 * Captures a document's text, attachments and deadline as a baseline when constructed.
 * GetDiffSnapshot later compares that baseline with the updated document and, if they differ,
 * returns a versioned snapshot of the earlier values together with the holder ids. GetHolders
 * builds those ids from the author and the members of active approvement, preapprovement,
 * unfinished acquaintance and active implementation, then removes the profile making the change.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Core.Model.Extensions;

namespace Demands.Services;

public class DiffSnapshotGenerator
{
    /// <summary>
    /// Stays null when the original document was still in Creation state, which turns off snapshots
    /// for this instance.
    /// </summary>
    private readonly DocumentDiffState? _initialDocumentDiffState;
    
    public DocumentDiffSnapshot? GetDiffSnapshot(Document updatedDocument, HashSet<Guid> holdersIds, Profile profile)
    {
        if (_initialDocumentDiffState is null)
        {
            return null;
        }
        
        //проверка на текущий профиль участвующий в согласовании документа. 
        if (holdersIds.IsEmpty())
        {
            // An empty holder set means there is nobody to receive the snapshot, so none is built.
            return null;
        }
        
        //если документ был отредактирован
        if (!GetDocumentDiffState(updatedDocument).Equals(_initialDocumentDiffState))
        {
            // Version is one more than the highest existing snapshot version. For example,
            // existing snapshots 1 and 3 give 4, and a document with no snapshots gets 1.
            return new DocumentDiffSnapshot
            {
                Text = _initialDocumentDiffState.Text,
                Deadline = _initialDocumentDiffState.Deadline,
                Attachments = _initialDocumentDiffState.Attachments.ToList(),
                HolderIds = holdersIds,
                Time = SystemTime.Now,
                Version = updatedDocument.DiffSnapshots.Any()
                    ?   updatedDocument.DiffSnapshots.Max(x => x.Version) + 1
                    :  1
            };
        }

        // Unchanged text, attachments and deadline also yield null.
        return null;
    }
    
    private DocumentDiffState GetDocumentDiffState(Document document)
    {
        return new DocumentDiffState
        {
            Text = document.Text,
            Attachments = document.Attachments,
            Deadline = document.Deadline
        };
    }
    
    public HashSet<Guid> GetHolders(Document document, Profile profile)
    {
        // The author's appointment id is always added first. Members who appear in several stages
        // end up in the set only once.
        var holdersIds = new HashSet<Guid> {document.AuthorProfile.Appointment.Id};

        //добавление текущие участников согласования
        document
            .Approvement
            .Where(x => x.ApprovementState != ApprovementState.Empty)
            .SelectMany(x => x.GetMembers())
            .ForEach(x => holdersIds.Add(x.Id));

        // Preapprovement members count only under non-empty approvements and only when their
        // preapprovement is not Rejected.
        document
            .Approvement
            .Where(x => x.ApprovementState != ApprovementState.Empty)
            .SelectMany(x => x.Preapprovement)
            .Where(x => x.PreapprovementState != PreapprovementState.Rejected)
            .SelectMany(x => x.GetMembers())
            .ForEach(x => holdersIds.Add(x.Id));

        //добавление текущие участники ознакомления
        document
            .Acquaintance
            .Where(x => x.AcquaintanceState != AcquaintanceState.Done)//согласно ТЗ. Для отчётов, ознакомители, выполнившие действие, должны быть исключены из списка участников получения уведомлений об изменениях в документе
            .SelectMany(x => x.GetMembers())
            .ForEach(x => holdersIds.Add(x.Id));

        //добавление текущие участники реализации
        document
            .Implementation
            .Where(x => x.ImplementationState != ImplementationState.Empty)
            .SelectMany(x => x.GetMembers())
            .ForEach(x => holdersIds.Add(x.Id));

        //удаление автора изменений
        holdersIds.Remove(profile.Appointment.Id);
        
        return holdersIds;
    }


    private bool CanGetDiffsFromDocument(Document document)
    {
        // Only documents past Creation state get a baseline for later comparison.
        return document.State != DocumentState.Creation;
    }
    
    public DiffSnapshotGenerator(Document originalDocument)
    {
        if(!CanGetDiffsFromDocument(originalDocument)) return;
        _initialDocumentDiffState = GetDocumentDiffState(originalDocument);
    }

    /// <summary>
    /// Two states are equal when text and deadline match and the attachment lists match through
    /// SequenceEqualBy on Id. A null other is never equal.
    /// </summary>
    private class DocumentDiffState : IDocumentDiffState, IEquatable<DocumentDiffState>
    {
        public required string Text { get; set; }

        public required List<Attachment> Attachments { get; set; }

        public required DateTime? Deadline { get; set; }

        public bool Equals(DocumentDiffState? other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return Text == other.Text 
                && Attachments.SequenceEqualBy(other.Attachments, x => x.Id) 
                && Deadline == other.Deadline;
        }
    }
}
