/*
 * Declares the core search tokens of a document. For each stored document, the builder maps the
 * document's fields onto named token definitions. Each token carries typed values (guid, string,
 * terms, number, date, enum) that the index can match, sort and show. The search engine builds
 * these tokens when it upserts a document or checks one against a query, and its holder filter
 * matches the ids that GetHolderIds puts under Holder. The list item factory reads several of
 * these tokens back from the index, so dropping one here leaves that field empty or defaulted in
 * result rows.
 */
using Demands.Core.Model;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Search;
using Demands.Infrastructure.Search.Extensions;
using Demands.Services.Search;
using Salazki.SearchEngine;

namespace Demands.Infrastructure.Search.Documents.Components;

/// <summary>
/// The tokens every document carries: type, number, text, author and his unit, dates, state, the
/// approvers, receivers' units, implementors and access granters, the fields search offers, and the
/// holders who may see it, by which every search is limited.
/// </summary>
public class DocumentTokensComponentDefinition(TokenDefinitionProvider tokenDefinitions) : DocumentComponentDefinition(tokenDefinitions)
{
    /// <summary>
    /// Ids of the author (profile, appointment, employee), of the slot members and of the access
    /// receivers.
    /// </summary>
    public static readonly TokenDefinition Holder = new("Holder", "Владелец");

    /// <summary>
    /// Every token reads from details.Document with a null-forgiving accessor, so this definition
    /// assumes the details always carry a document.
    /// </summary>
    public override void Build(IComponentDefinitionBuilder<DocumentDetails, Document> builder)
    {
        // CreateTime keeps the full timestamp while CreateDate keeps the date alone, so a date
        // filter matches any time that day. Year, Month and AttachmentCount are stored both as
        // numbers, for ranges and sorting, and as strings, for matching. Approvers, implementors,
        // granters and signature dates pass through Distinct, so an employee in several stages
        // yields one value. Custom fields are read with an "as" cast, so a missing key or a value
        // of another type gives null instead of throwing.
        builder
            .Get(x => x.Document!)
            .Tokens(t =>
            [
                t.Token(TokenDefinitions.DocumentType).Value(x => x.Type).Guid(x => x?.Id).String(x => x?.Name).Terms(x => [x?.Name, x?.ShortName]),
                t.Token(TokenDefinitions.Number).Value(x => x.Number?.ToString()).String(x => x),
                t.TextToken(TokenDefinitions.Text).Text(x => [x.Title, x.Text, x.Number?.ToString()]),
                t.Token(TokenDefinitions.AuthorEmployee).Value(x => x.AuthorProfile?.Employee).Employee(),
                t.Token(TokenDefinitions.AuthorOrgUnit).Value(x => x.AuthorProfile?.Appointment.OrgUnit).OrgUnit(),
                t.Token(TokenDefinitions.ReceiverOrgUnit).Values(x => x.GetReceiverOrgUnits()).OrgUnit(),
                t.Token(TokenDefinitions.ApproverEmployee).Values(x => x.Approvement.Select(s => s.Owner?.Employee).Distinct()).Employee(),
                t.Token(TokenDefinitions.ImplementorEmployee).Values(x => x.Implementation.Select(s => s.Owner?.Employee).Distinct()).Employee(),
                t.Token(TokenDefinitions.AccessGranterEmployee).Values(x => x.AccessList.Select(p => p.Granter).Distinct()).Employee(),
                t.Token(TokenDefinitions.ApprovementStateDate).Values(x => x.Approvement.Select(s => s.Signature?.Time.Date).Distinct()).SearchableDateTime(),
                t.Token(TokenDefinitions.CreateTime).Value(x => x.CreateDate).SearchableDate(),
                t.Token(TokenDefinitions.CreateDate).Value(x => x.CreateDate.Date).SearchableDate(),
                t.Token(TokenDefinitions.Year).Value(x => x.CreateDate.Year).Number(x => x).String(x => x.ToString()),
                t.Token(TokenDefinitions.Month).Value(x => x.CreateDate.Month).Number(x => x).String(x => x.ToString()),
                t.Token(TokenDefinitions.Deadline).Value(x => x.Deadline).SearchableDateTime(),
                t.Token(TokenDefinitions.DocumentState).Value(x => x.State).Enum().KnownEnumValues(),
                t.Token(TokenDefinitions.SecurityClassification).Value(x => x.SecurityClassification).Enum(),
                t.Token(TokenDefinitions.SecurityClassificationNumber).Value(x => x.SecurityClassificationNumber).String(x => x),
                t.Token(TokenDefinitions.ReferenceNumber).Value(x => x.CustomFields.GetValueOrDefault(DocumentField.ReferenceNumber) as string).String(x => x),
                t.Token(TokenDefinitions.PurchasingId).Value(x => x.CustomFields.GetValueOrDefault(DocumentField.PurchasingId) as string).String(x => x),
                t.Token(TokenDefinitions.Contractor).Value(x => x.CustomFields.GetValueOrDefault(DocumentField.Contractor) as Contractor).Contractor(),
                t.Token(TokenDefinitions.AttachmentCount).Value(x => x.Attachments.Count).Number(x => x).String(x => x.ToString()),
                t.Token(TokenDefinitions.ListItemTitle).Value(x => x.GetListItemTitle()).String(x => x),
                t.Token(TokenDefinitions.ListItemSubtitle).Value(x => x.GetListItemSubtitle()).String(x => x),
                t.Token(Holder).Values(GetHolderIds).Guid(x => x),
            ])
            .Build(this);
    }

    /// <summary>
    /// Collects the ids under which a document counts as held. GetQuery in SearchEngine matches a
    /// user's holder ids against this set. An id left out here hides the document from that holder
    /// in every search, count and suggestion.
    /// </summary>
    private static IEnumerable<Guid> GetHolderIds(Document document)
    {
        // One person often holds several roles, for example author and approver. The set keeps
        // each id once, so the index stores no duplicate Holder tokens.
        var holders = new HashSet<Guid>();
        // A document without an author profile contributes no author ids.
        if (document.AuthorProfile is { } author)
        {
            // All three levels go in, so a holder scope given as a profile, an appointment or an
            // employee id finds the document.
            holders.Add(author.Id);
            holders.Add(author.Appointment.Id);
            holders.Add(author.Employee.Id);
        }

        // The member's own id and its employee's id are both added, so a scope of either kind
        // matches. For example, a member sitting in two stages adds the same two ids twice, and
        // the set keeps them once.
        document.Approvement.SelectMany(x => x.GetMembers())
            .Concat(document.Acquaintance.SelectMany(x => x.GetMembers()))
            .Concat(document.Implementation.SelectMany(x => x.GetMembers()))
            .Concat(document.Empowerment.SelectMany(x => x.GetMembers()))
            .Concat(document.Verification.SelectMany(x => x.GetMembers()))
            .ForEach(x =>
            {
                holders.Add(x.Id);
                holders.Add(x.Employee.Id);
            });

        // An access entry may name an employee, an org unit or both. Each receiver that is present
        // adds its id, and an entry naming neither adds nothing.
        foreach (var permission in document.AccessList)
        {
            if (permission.ReceiverEmployee is { } employee)
                holders.Add(employee.Id);
            if (permission.ReceiverOrgUnit is { } orgUnit)
                holders.Add(orgUnit.Id);
        }

        // Everyone the access rules count as holding it (ProfileExtensions.CanAccess) finds it too.
        holders.UnionWith(document.GetHolders().Select(x => x.Id));
        // Each id in this set becomes one Guid token of Holder.
        return holders;
    }
}
