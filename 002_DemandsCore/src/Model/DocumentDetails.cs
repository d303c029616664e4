/*
 * Entity carrying a document together with its tags, discussion messages, access history and
 * notification settings. The document constructor copies the document's id, so the details share
 * its identity. All collections start empty.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Documents;

namespace Demands.Core.Model;

/// <summary>
/// Детали документа, получаемые отдельным запросом при загрузке карточки документа
/// </summary>
public class DocumentDetails : Entity
{
    public DocumentDetails() { }
    public DocumentDetails(Document document)
    {
        Id = document.Id;
        Document = document;
    }

    public Document? Document { get; set; }
    public List<Tag> Tags { get; set; } = new();
    public List<DiscussionMessageInfo> Discussion { get; set; } = new();
    public IReadOnlyCollection<DocumentAccessHistoryItem> AccessHistory { get; set; } = Array.Empty<DocumentAccessHistoryItem>();
    public List<DocumentNotificationSettings> NotificationSettings { get; set; } = new();
}
