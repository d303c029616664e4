/*
 * Entity storing a document's text, deadline, attachments and holder ids at a given time and
 * version.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Core.Model;

public class DocumentDiffSnapshot : Entity, IHaveAttachments, IDocumentDiffState
{
    public DocumentDiffSnapshot()
    {
        Attachments = new List<Attachment>();
        HolderIds = new HashSet<Guid>();
    }

    public string? Text { get; set; }
    public DateTime? Deadline { get; set; }
    public List<Attachment> Attachments { get; set; }
    public HashSet<Guid> HolderIds { get; set; }
    public DateTime Time { get; set; }
    public int Version { get; set; }

    public IReadOnlyCollection<Attachment> GetAllAttachments(bool includeNested = true)
    {
        // With includeNested false, the stored list is returned as is. Otherwise a new list holds
        // the top-level attachments followed by each one's nested attachments, one level deep.
        if (!includeNested) return Attachments;

        var resultAttachments = Attachments.ToList();
        resultAttachments.AddRange(Attachments.SelectMany(x => x.NestedAttachments));

        return resultAttachments;
    }
}
