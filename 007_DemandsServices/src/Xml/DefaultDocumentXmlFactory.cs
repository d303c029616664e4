/*
 * Serialises a document into one UTF-8 XML stream: a root Document element holding its card
 * fields, author, attachments, approvers, implementors and custom fields. Person turns an
 * appointment into the attributes and text of whichever element holds it. Format writes dates with
 * the invariant sortable pattern. The stream comes back rewound to the start, and the caller reads
 * and disposes it.
 */
using System.Globalization;
using System.IO;
using System.Xml.Linq;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;

namespace Demands.Services.Xml;

/// <summary>
/// The export of any document: its card (number, type, title, text, dates, state, author), its
/// attachments, approvers, implementors and filled custom fields. Dates are written in ISO form.
/// </summary>
public class DefaultDocumentXmlFactory : DocumentXmlFactory<Document>
{
    public override MemoryStream CreateDocumentXml(Document document)
    {
        // LINQ to XML skips null content, so a missing deadline or author produces no element at
        // all, while a null collection produces an empty element. Custom fields with a null value
        // are left out, and the rest are written with invariant formatting.
        var root = new XElement("Document",
            new XAttribute("Id", document.Id),
            new XElement("Number", document.Number?.ToString()),
            new XElement("Type", document.Type?.Name),
            new XElement("Title", document.Title),
            new XElement("Text", document.Text),
            new XElement("CreateDate", Format(document.CreateDate)),
            document.Deadline.HasValue ? new XElement("Deadline", Format(document.Deadline.Value)) : null,
            new XElement("State", document.State),
            new XElement("SecurityClassification", document.SecurityClassification),
            document.AuthorProfile != null ? new XElement("Author", Person(document.AuthorProfile.Appointment)) : null,
            new XElement("Attachments", (document.Attachments ?? []).Select(x =>
                new XElement("Attachment", new XAttribute("Id", x.Id), new XAttribute("FileSize", x.FileSize), x.FileName))),
            new XElement("Approvement", (document.Approvement ?? []).Select(x =>
                new XElement("Approver", new XAttribute("State", x.ApprovementState), Person(x.Owner)))),
            new XElement("Implementation", (document.Implementation ?? []).Select(x =>
                new XElement("Implementor", Person(x.Owner)))),
            new XElement("CustomFields", (document.CustomFields ?? []).Where(x => x.Value != null).Select(x =>
                new XElement("Field", new XAttribute("Name", x.Key), Convert.ToString(x.Value, CultureInfo.InvariantCulture)))));

        var stream = new MemoryStream();
        // The encoding given in XDeclaration is written into the header.
        new XDocument(new XDeclaration("1.0", "utf-8", null), root).Save(stream);
        // Rewound so the caller reads from the first byte rather than from the end where Save left
        // the position.
        stream.Position = 0;
        return stream;
    }

    private static string Format(DateTime date)
    {
        // The pattern is yyyy-MM-ddTHH:mm:ss, with no time zone and no fraction of a second.
        return date.ToString("s", CultureInfo.InvariantCulture);
    }

    private static object[] Person(Appointment appointment)
    {
        if (appointment == null)
        {
            // An empty array adds nothing, so the Author or Approver element stays empty.
            return [];
        }

        var employee = appointment.Employee;
        // The name text is last, first and middle name joined by spaces, with empty parts skipped.
        // A null employee adds no text, leaving only the appointment attributes.
        return
        [
            new XAttribute("AppointmentId", appointment.Id),
            new XAttribute("PostName", appointment.PostName ?? ""),
            employee == null ? null : string.Join(" ", new[] { employee.LastName, employee.FirstName, employee.MiddleName }.Where(x => !string.IsNullOrEmpty(x)))
        ];
    }
}
