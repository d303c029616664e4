/*
 * Drives each download query of a memo through DocumentRequestViewService and checks the file it
 * returns: PDFs of the print template, the draft, the rendered document and the approvement list,
 * the stored, verified and previewed attachment, and the copy for digital signing. It also checks
 * a refusal without access, an errand's numbering at registration and the XML export. NewDemand
 * builds the memo with one attachment and one receiver, Send and Approve move it through
 * approvement, and Execute fills a query with the document, its type and the signed-in profile.
 * PdfText reads back the text of whatever PDF a query returns, so assertions look for words of the
 * memo in it.
 */
using System.Text;
using System.Xml.Linq;
using Demands.Application.View;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.Documents;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Interfaces;
using Demands.Core.Data.Extensions;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Attachments;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using Demands.Services.Types;
using Demands.Services.Xml;
using Demands.Services.Types.Factories;
using Demands.Tests.Engine;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using UglyToad.PdfPig;

namespace Demands.Tests.Application;

/// <summary>
/// The download queries of a memo (Demand) created through the document service, handed to
/// <see cref="DocumentRequestViewService"/> as the screen hands them, with the user signed in.
/// The people are those of example/orgstructure.json: the lawyer Смирнов writes to Петрова.
/// </summary>
[Collection("Service locator")]
public class DownloadTests : IDisposable
{
    /// <summary>
    /// Appointment ids of the example org structure; the tests use them as the receiver, an
    /// outsider, the author's chief and the author.
    /// </summary>
    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Sidorov = new("40000000-0000-0000-0000-000000000003");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    private static readonly Guid Smirnov = new("40000000-0000-0000-0000-000000000006");

    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    /// <summary>
    /// A personal profile on the appointment, built without signing in; document service commands
    /// take it as the acting profile.
    /// </summary>
    private Profile Personal(Guid appointmentId) => Profile.CreatePersonal(_host.Get<IAppointmentService>().Get(appointmentId));

    /// <summary>
    /// Signs in with the appointment's employee domain login, always with the User role plus any
    /// extra roles, and returns the main profile whose id the queries carry.
    /// </summary>
    private Profile SignIn(Guid appointmentId, params string[] roles) =>
        _host.SignIn(_host.Get<IAppointmentService>().Get(appointmentId).Employee.DomainLogin!, roles: ["User", .. roles]).AggregatedProfile.MainProfile;

    /// <summary>
    /// Creates a memo by the author with one uploaded text attachment and one receiver, by default
    /// the approver, then reloads it so the returned attachment is the stored one.
    /// </summary>
    private async Task<(Document, Attachment)> NewDemand(Guid? receiver = null)
    {
        var documents = _host.Get<IDocumentService>();
        // This upload content is the text the stored-download test reads back unchanged.
        var uploaded = await _host.Get<IAttachmentService>().Upload("расчёты.txt", new MemoryStream(Encoding.UTF8.GetBytes("Акт сверки с ООО Ромашка")));
        var author = Personal(Smirnov);
        var type = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        var document = await documents.CreateNewDocument(type, author, Guid.NewGuid());
        // The create action yields exactly one blank for a new document; it is cast so that the
        // title, text, receivers and attachments can be filled in.
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(document, author).Single();
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        // Order 1 makes the receiver the first approver in the list.
        create.Receivers = [new DocumentApprover { Appointment = Personal(receiver ?? Petrova).Appointment, Order = 1 }];
        create.Attachments = [uploaded.ToAttachment()];
        await documents.ExecuteCommand(create);
        // Reloaded so the document carries the stored attachment; Single fails if the create
        // stored none or several.
        document = await documents.GetDocument(document.Id);
        return (document, document.Attachments.Single());
    }

    /// <summary>
    /// Sent to approvement and accepted by the author's chief: Петрова approves next.
    /// </summary>
    private async Task<Document> Send(Document document)
    {
        var documents = _host.Get<IDocumentService>();
        // The author sends it, then the author's chief accepts; each blank is taken for that
        // person's personal profile, and Single fails unless the state offers exactly one.
        await documents.ExecuteCommand(documents.GetCommandsBlanksFor<SendToApprovementDocumentCommand>(document, Personal(Smirnov)).Single());
        await documents.ExecuteCommand(documents.GetCommandsBlanksFor<AcceptDocumentCommand>(document, Personal(Kuznetsova)).Single());
        return await documents.GetDocument(document.Id);
    }

    private async Task<Document> Approve(Document document)
    {
        document = await Send(document);
        var documents = _host.Get<IDocumentService>();
        // After Send the receiver's slot is next, so her acceptance completes approval.
        await documents.ExecuteCommand(documents.GetCommandsBlanksFor<AcceptDocumentCommand>(document, Personal(Petrova)).Single());
        return await documents.GetDocument(document.Id);
    }

    /// <summary>
    /// Every query gets the document id, its type id and the profile id; fill sets the query's own
    /// fields before the view service runs it.
    /// </summary>
    private Task<object> Execute<TQuery>(Document document, Profile profile, Action<TQuery>? fill = null)
        where TQuery : DocumentQueryViewDTO, new()
    {
        var query = new TQuery { DocumentId = document.Id, DocumentTypeId = document.Type!.Id, ProfileId = profile.Id };
        fill?.Invoke(query);
        return _host.Get<DocumentRequestViewService>().ExecuteAsync(query, CancellationToken.None);
    }

    private static async Task<string> PdfText(object result)
    {
        var bytes = new MemoryStream();
        // Some queries return an AttachmentFile and others a bare Stream; either is copied into
        // memory because PdfPig opens the document here from a byte array.
        await (result is AttachmentFile file ? file.FileStream : Assert.IsAssignableFrom<Stream>(result)).CopyToAsync(bytes);
        using var pdf = PdfDocument.Open(bytes.ToArray());
        // Page texts are joined with newlines, so a phrase split across two pages would not match.
        return string.Join("\n", pdf.GetPages().Select(x => x.Text));
    }

    [Fact]
    public async Task The_document_in_implementation_downloads_as_a_pdf_of_its_print_template()
    {
        var (document, _) = await NewDemand();
        document = await Approve(document);
        var profile = SignIn(Smirnov);

        // The document is approved first, so it is in implementation when downloaded with
        // AddImplementation set.
        var result = await Execute<DownloadDocumentQueryViewDTO>(document, profile, x => x.AddImplementation = true);

        // The file is named after the document number.
        Assert.Equal($"{document.Number}.pdf", ((AttachmentFile)result).FileName);
        Assert.Contains("сверку расчётов", await PdfText(result));
    }

    [Fact]
    public async Task The_edited_copy_downloads_as_a_draft_pdf()
    {
        var (document, _) = await NewDemand();
        var profile = SignIn(Smirnov);

        var result = await Execute<DownloadEditedDocumentQueryViewDTO>(document, profile);

        // The edited copy has a fixed file name instead of the number.
        Assert.Equal("черновик.pdf", ((AttachmentFile)result).FileName);
        Assert.Contains("сверку расчётов", await PdfText(result));
    }

    [Fact]
    public async Task An_admin_downloads_the_rendered_document()
    {
        var (document, _) = await NewDemand();
        // The Admin role is added for the rendered-document query, sent with IsDraft set; the
        // result is still read as a PDF.
        var profile = SignIn(Smirnov, "Admin");

        var result = await Execute<DownloadDocumentHTMLQueryViewDTO>(document, profile, x => x.IsDraft = true);

        Assert.Contains("сверку расчётов", await PdfText(result));
    }

    [Fact]
    public async Task The_approvement_list_names_the_approvers()
    {
        var (document, _) = await NewDemand();
        var profile = SignIn(Smirnov);

        var result = await Execute<DownloadApprovementListDocumentQueryViewDTO>(document, profile);

        // The file name is the number followed by the list's title, and the receiver's name in the
        // text shows that the approvers are listed.
        Assert.Equal($"{document.Number} лист согласования.pdf", ((AttachmentFile)result).FileName);
        Assert.Contains("Петрова", await PdfText(result));
    }

    [Fact]
    public async Task An_attachment_downloads_as_stored_and_verified_with_its_footer()
    {
        var (document, attachment) = await NewDemand();
        document = await Approve(document);
        var profile = SignIn(Smirnov);
        // The drafts offer exactly one attachment download query, and its modes must include
        // Verified.
        var draft = Assert.Single(_host.Get<DocumentRequestViewService>().GetQueryDrafts(document).OfType<DownloadAttachmentQueryViewDTO>());

        // Default mode returns the stored file unchanged, while Verified returns a PDF.
        var stored = Assert.IsType<AttachmentFile>(await Execute<DownloadAttachmentQueryViewDTO>(document, profile, x => (x.AttachmentId, x.DownloadMode) = (attachment.Id, WellKnownDownloadMode.Default)));
        var verified = await Execute<DownloadAttachmentQueryViewDTO>(document, profile, x => (x.AttachmentId, x.DownloadMode) = (attachment.Id, WellKnownDownloadMode.Verified));

        Assert.Contains(WellKnownDownloadMode.Verified, draft.AvailableDownloadModes);
        Assert.Equal("Акт сверки с ООО Ромашка", await new StreamReader(stored.FileStream).ReadToEndAsync());
        var text = await PdfText(verified);
        Assert.Contains("Ромашка", text);
        // The verified PDF carries, as its footer, the signature string the verifier builds for
        // this document.
        Assert.Contains(_host.Get<IAttachmentVerifier>().BuildConfidenceDocumentSignature(document).ToString(), text);
    }

    [Fact]
    public async Task An_attachment_is_previewed_inline()
    {
        var (document, attachment) = await NewDemand();
        var profile = SignIn(Smirnov);

        // Preview mode also turns the plain-text attachment into a PDF.
        var result = await Execute<DownloadAttachmentQueryViewDTO>(document, profile, x => (x.AttachmentId, x.DownloadMode) = (attachment.Id, WellKnownDownloadMode.Preview));

        Assert.Contains("Ромашка", await PdfText(result));
    }

    [Fact]
    public async Task An_approver_who_signs_digitally_downloads_the_pdf_to_sign()
    {
        var (document, _) = await NewDemand();
        // Only sent, not approved, so the receiver's slot is the pending one.
        document = await Send(document);
        // Her slot asks for a digital signature (a stored slot's flag; no route sets it yet).
        document.Approvement.Single(x => x.Owner.Id == Petrova).DigitalSignatureRequired = true;
        var profile = SignIn(Petrova);

        // The PDF to sign is stored as an attachment: the attachment service finds it by the
        // returned id.
        var result = Assert.IsType<AttachmentFile>(await Execute<DownloadForDigitalSigningDocumentQueryViewDTO>(document, profile));

        Assert.Equal($"{document.Number}.pdf", result.FileName);
        Assert.NotNull(await _host.Get<IAttachmentService>().GetAttachment(result.Id));
        Assert.Contains("сверку расчётов", await PdfText(result));
    }

    [Fact]
    public async Task A_profile_without_access_downloads_nothing()
    {
        // The chief is the receiver here, so the profile signed in below takes no part in the
        // document's route.
        var (document, _) = await NewDemand(Kuznetsova);
        var profile = SignIn(Sidorov);

        await Assert.ThrowsAsync<LackPermissionException>(() => Execute<DownloadDocumentQueryViewDTO>(document, profile));
    }

    [Fact]
    public async Task An_errand_is_numbered_at_its_registration()
    {
        // An errand, unlike the memo, gets its implementors through an edit after creation and is
        // then registered by its author.
        var documents = _host.Get<IDocumentService>();
        var author = Personal(Kuznetsova);
        var type = _host.Get<IDocumentTypeProvider>().GetType(ErrandTypeFactory.DocumentTypeId);
        var errand = await documents.CreateNewDocument(type, author, Guid.NewGuid());
        var create = (CreateDocumentCommand)type.CreateAction.CreateBlanks(errand, author).Single();
        (create.Title, create.Text) = ("О договоре поставки", "Подготовить заключение по договору.");
        await documents.ExecuteCommand(create);
        var edit = documents.GetCommandsBlanksFor<EditDocumentCommand>(errand, author).Single();
        edit.Implementors = [new DocumentImplementor { Appointment = Personal(Smirnov).Appointment }];
        await documents.ExecuteCommand(edit);

        // After registration the number must no longer be DocumentNumber.Draft and must equal, as
        // a string, the number the data service stored.
        await documents.ExecuteCommand(documents.GetCommandsBlanksFor<RegisterDocumentCommand>(errand, author).Single());

        errand = await documents.GetDocument(errand.Id);
        Assert.NotEqual(DocumentNumber.Draft, errand.Number);
        Assert.Equal(errand.Number!.ToString(), (await _host.Get<IDocumentDataService>().Get(errand.Id)).Number);
    }

    [Fact]
    public async Task The_sent_demand_is_exported_as_xml()
    {
        var (document, attachment) = await NewDemand();
        document = await Send(document);

        // The resolver picks the XML factory for this document; the stream is disposed once it has
        // been parsed.
        using var xml = _host.Get<IDocumentXmlFactoryResolver>().Resolve(document).CreateXml(document);
        var root = XDocument.Load(xml).Root!;

        // Title, number and attachment file name appear as elements under the root.
        Assert.Equal((document.Title, document.Number!.ToString()), (root.Element("Title")!.Value, root.Element("Number")!.Value));
        Assert.Equal(attachment.FileName, root.Element("Attachments")!.Element("Attachment")!.Value);
    }
}
