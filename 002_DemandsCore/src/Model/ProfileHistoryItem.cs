/*
 * A history entry about one document, seen from a profile: initiator and receiver, the org unit it
 * came from and the org units it went to, plus the number, type and a link to the document's own
 * history item.
 */
using System;
using System.Collections.Generic;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model;

public class ProfileHistoryItem : Entity
{
    public Guid DocumentId { get; set; }
    public DateTime Date { get; set; }
    public string Subtitle { get; set; }
    public string Number { get; set; }
    public string Type { get; set; }
    public DocumentType DocumentType { get; set; }
    public bool? IsRead { get; set; }
    public Profile Initiator { get; set; }
    public Profile Receiver { get; set; }
    public OrgUnit FromOrgUnit { get; set; }
    public List<OrgUnit> ToOrgUnits { get; set; }
    public DocumentHistoryItem DocumentHistoryItem { get; set; }

    /// <summary>
    /// Fills only the fields taken from the document; Date, Type, Subtitle, IsRead, Initiator,
    /// Receiver and DocumentHistoryItem are left for the caller to set. The document must have an
    /// author profile with an appointment.
    /// </summary>
    public ProfileHistoryItem(Document document)
    {
        DocumentId = document.Id;
        DocumentType = document.Type;
        Number = document.Number.ToString();
        FromOrgUnit = document.AuthorProfile.Appointment.OrgUnit;
        ToOrgUnits = document.GetReceiverOrgUnits();
    }
    
    public ProfileHistoryItem() { }

    public override string ToString()
    {
        // Uses the current culture's general date and time pattern; if Date was never set, it
        // prints DateTime.MinValue.
        return $"{Type} ({Date:G})";
    }
}
