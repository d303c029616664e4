/*
 * Covers document XML export, attachment upload and download, verified PDF previews, text diffs,
 * scratch overlays and the pending-job path, each on a fresh ServicesHost. Attachments go in
 * through Upload and come out by id or as converted files. Jobs queued in PendingJobs reach the
 * swapped-in RecordingJobScheduler once the job service schedules them, and its static Ran
 * completes when the job runs.
 */
using System.Text;
using System.Xml.Linq;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Services.Attachments;
using Demands.Services.Jobs;
using Demands.Services.Xml;
using Microsoft.Extensions.DependencyInjection;
using UglyToad.PdfPig;

namespace Demands.Tests.Services;

[Collection("Service locator")]
public class XmlAndAttachmentTests
{
    [Fact]
    public void A_document_is_exported_as_xml()
    {
        using var host = new ServicesHost();
        var document = new Document
        {
            Title = "О поставке бумаги",
            Number = new DocumentNumber("2503", 7),
            Attachments = [new Attachment { FileName = "счёт.pdf", FileSize = 10 }]
        };

        using var xml = host.Get<IDocumentXmlFactoryResolver>().Resolve(document).CreateXml(document);
        var root = XDocument.Load(xml).Root!;

        // Id is written as an attribute of the root and the other fields as child elements; each
        // attachment element holds its file name.
        Assert.Equal(document.Id.ToString(), root.Attribute("Id")!.Value);
        Assert.Equal("О поставке бумаги", root.Element("Title")!.Value);
        Assert.Equal(document.Number.ToString(), root.Element("Number")!.Value);
        Assert.Equal("счёт.pdf", root.Element("Attachments")!.Element("Attachment")!.Value);
    }

    [Fact]
    public async Task An_attachment_is_stored_and_read_back()
    {
        using var host = new ServicesHost();
        var attachments = host.Get<IAttachmentService>();

        var uploaded = await attachments.Upload("заметка.txt", new MemoryStream(Encoding.UTF8.GetBytes("Привет, мир")));
        var attachment = await attachments.GetAttachment(uploaded.Id);
        await using var file = await attachments.Download(attachment.Id);

        // 20 is the UTF-8 byte count: "Привет" and "мир" take two bytes per letter (12 + 6) and ",
        // " two more.
        Assert.Equal(("заметка.txt", 20L), (attachment.FileName, attachment.FileSize));
        Assert.Equal(uploaded.FileHash, attachment.Hash);
        Assert.Equal("Привет, мир", await new StreamReader(file.FileStream).ReadToEndAsync());
    }

    [Fact]
    public async Task A_verified_text_attachment_is_a_pdf_with_the_confidence_sheet_and_a_banned_one_is_gone()
    {
        using var host = new ServicesHost();
        var attachments = host.Get<IAttachmentService>();
        var attachment = (await attachments.Upload("заметка.txt", new MemoryStream(Encoding.UTF8.GetBytes("Привет, мир")))).ToAttachment();

        var document = new Document { Title = "Заметка" };
        // The Verified option turns the text into a PDF named like the original with a .pdf
        // extension: page 1 holds the text and page 2 the confidence signature built for the
        // document.
        await using var preview = await attachments.Download(attachment, x => x.Verified(document));
        using var pdf = PdfDocument.Open(((MemoryStream)preview.FileStream).ToArray());
        // Banning after the download removes the attachment, so TryGetAttachment then gives null.
        await attachments.BanAttachment(attachment.Id);

        Assert.Equal("заметка.pdf", preview.FileName);
        Assert.Contains("Привет,", pdf.GetPage(1).Text);
        Assert.Contains(host.Get<IAttachmentVerifier>().BuildConfidenceDocumentSignature(document).ToString(), pdf.GetPage(2).Text);
        Assert.Null(await attachments.TryGetAttachment(attachment.Id));
    }

    [Fact]
    public async Task Two_text_attachments_are_compared()
    {
        using var host = new ServicesHost();
        var attachments = host.Get<IAttachmentService>();
        var original = (await attachments.Upload("письмо.txt", new MemoryStream(Encoding.UTF8.GetBytes("мама мыла раму")))).ToAttachment();
        var changed = (await attachments.Upload("письмо.txt", new MemoryStream(Encoding.UTF8.GetBytes("мама мыла окно")))).ToAttachment();

        await using var diff = await attachments.DownloadDiff(new Document { Title = "Письмо" }, original, changed);

        // The shared prefix stays plain, the removed word is wrapped in strong and the added word
        // in i, all inside pre.
        Assert.Contains("<pre>мама мыла <strong>раму</strong><i>окно</i></pre>", await new StreamReader(diff.FileStream).ReadToEndAsync());
    }

    [Fact]
    public async Task A_scratch_is_drawn_over_a_converted_picture()
    {
        using var host = new ServicesHost();
        var png = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
        var converter = host.Get<IFileConverter>();

        // The same picture bytes serve twice, once converted to a PDF page and once as the scratch
        // drawn over it, so page 1 ends up with two images.
        var picture = (MemoryStream)converter.ConvertToPdf(new AttachmentFile("скан.png", new MemoryStream(png)));
        await using var stamped = await host.Get<IScratchOverlayService>().OverlayScratch(png, picture.ToArray());
        using var pdf = PdfDocument.Open(((MemoryStream)stamped).ToArray());

        Assert.Contains(".png", converter.GetConvertibleExtensions());
        Assert.Equal(2, pdf.GetPage(1).GetImages().Count());
    }

    [Fact]
    public async Task A_pending_job_runs_after_the_save()
    {
        // Ran is static, so each run starts a new source; continuations run asynchronously so that
        // TrySetResult inside the job does not resume the waiting test inline.
        RecordingJobScheduler.Ran = new TaskCompletionSource<string>(TaskCreationOptions.RunContinuationsAsynchronously);
        using var host = new ServicesHost(x => x.AddScoped<IJobScheduler, RecordingJobScheduler>());

        PendingJobs.Add(new RecordingJob("готово"));
        await ChangeStorage.SaveChanges();
        // The job is added, the changes are saved, and only then are pending jobs scheduled;
        // afterwards PendingJobs is empty.
        await host.Get<IJobService>().SchedulePendingJobs();

        // The 30-second wait makes a job that never runs fail the test instead of hanging it.
        Assert.Equal("готово", await RecordingJobScheduler.Ran.Task.WaitAsync(TimeSpan.FromSeconds(30)));
        Assert.Empty(PendingJobs.TakeAll());
    }

    public class RecordingJob(string text) : Job
    {
        public string Text { get; } = text;
    }

    public class RecordingJobScheduler : JobScheduler<RecordingJob>
    {
        public static TaskCompletionSource<string> Ran { get; set; } = new();

        protected override void Schedule(RecordingJob job)
        {
            // Copying the text into a local lets the scheduled call capture only the string, not
            // the job.
            var text = job.Text;
            JobStorage.ScheduleJob(() => Execute(text), job.Priority);
        }

        public Task Execute(string text)
        {
            // TrySetResult keeps only the first result, so a second run would not throw.
            Ran.TrySetResult(text);
            return Task.CompletedTask;
        }
    }
}
