/*
 * Provides administrative and diagnostic operations over services it receives through its
 * constructor. These include reporting the server time zone, sending test notifications and email,
 * rendering a document to HTML, rescheduling search indexing, and rebuilding a PDF of a past
 * document state with its published scratches. It can also regenerate a document's stored text and
 * ask the org-structure API to refresh. Email failures are logged and turned into
 * ValidationException, so callers see a message for the user instead of the original error.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Mail;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Extensions;
using Demands.Core.Configurations;
using Demands.Core.Data.API;
using Demands.Core.Data.Interfaces;
using Demands.Services;
using Demands.Services.DocumentParts;
using Demands.Services.Exceptions;
using Demands.Services.Jobs;
using Demands.Services.Templates;
using Microsoft.Extensions.Logging;
using ArgumentNullException = System.ArgumentNullException;

namespace Demands.Application.View;

public class AdminViewService : BaseService
{
    private readonly IDocumentService _documentService;
    private readonly IEmployeeService _employeeService;
    private readonly IExternalNotificationServiceProvider _notificationServiceProvider;
    private readonly DocumentPartResolver _partProvider;
    private readonly ScratchService _scratchService;
    private readonly ISearchEngine _searchEngine;
    private readonly ITemplateRenderer _templateRenderer;
    private readonly IDocumentTemplateService _documentTemplateService;
    private readonly IEmailService _emailService;
    private readonly ILogger _logger;
    private readonly IHttpClientFactory _httpClientFactory;
    private readonly OrgStructureConfiguration _orgStructureConfiguration;


    public AdminViewService(
        IEmployeeService employeeService,
        IDocumentService documentService,
        ScratchService scratchService,
        ISearchEngine searchEngine,
        IDocumentTemplateService documentTemplateService,
        ITemplateRenderer templateRenderer,
        DocumentPartResolver partProvider,
        IExternalNotificationServiceProvider notificationServiceProvider,
        IEmailService emailService,
        ILogger<AdminViewService> logger,
        IHttpClientFactory httpClientFactory, 
        OrgStructureConfiguration orgStructureConfiguration)
    {
        _employeeService = employeeService;
        _documentService = documentService;
        _scratchService = scratchService;
        _searchEngine = searchEngine;
        _documentTemplateService = documentTemplateService;
        _templateRenderer = templateRenderer;
        _partProvider = partProvider;
        _notificationServiceProvider = notificationServiceProvider;
        _emailService = emailService;
        _logger = logger;
        _httpClientFactory = httpClientFactory;
        _orgStructureConfiguration = orgStructureConfiguration;
    }

    /// <summary>
    /// Reports the local time zone as labelled lines. BaseUtcOffset is the standard offset and
    /// ignores daylight saving, so it can differ from the offset in effect now.
    /// </summary>
    public string GetTimeZone()
    {
        _logger.LogInformation("GetTimeZone call with time zone id {TimeZoneId}", TimeZoneInfo.Local.Id);

        var sb = new StringBuilder();
        sb.AppendLine("Id: " + TimeZoneInfo.Local.Id);
        sb.AppendLine("Offset:" + TimeZoneInfo.Local.BaseUtcOffset);
        sb.AppendLine("DisplayName:" + TimeZoneInfo.Local.DisplayName);
        sb.AppendLine("SerializedString:" + TimeZoneInfo.Local.ToSerializedString());
        
        return sb.ToString();
    }

    public async Task CheckNotificationsAsync(Guid employeeId)
    {
        _logger.BeginScope("EmployeeId", employeeId);
        _logger.LogInformation("CheckNotifications started");

        var employee = _employeeService.GetEmployee(employeeId);

        var providers = _notificationServiceProvider.GetAll().ToList();

        _logger.LogInformation("Found notification services: {Names}", string.Join(",", providers.Select(x => x.Name)));

        // Starts a test send on every provider before awaiting them together, so the providers run
        // concurrently.
        await Common.TaskEx.WhenAll(providers.Select(x => x.SendTestMessageAsync(employee)));
    }

    public async Task CheckEmailAsync(string email)
    {
        using var _ = _logger.BeginScope("Email", email);
        try
        {
            // The specific catches come before the general one, as C# requires. Each catch logs
            // only the message and throws a new ValidationException that does not carry the
            // original exception.
            await _emailService.SendMailAsync(
                email, 
                "Тест почты",
                "Это тестовое сообщение для проверки почты");
        }
        catch (ArgumentNullException e)
        {
            _logger.LogError(e.Message);
            throw new ValidationException("Заполнены не все обязательные параметры в настройках");
        }
        catch (SmtpException e)
        {
            _logger.LogError(e.Message);
            throw new ValidationException("Возникла ошибка при подключению к smtp");
        }
        catch (Exception e)
        {
            _logger.LogError(e.Message);
            throw new ValidationException("Возникла непредвиденная ошибка");
        }
    }

    public async Task<String> DownloadHtmlAsync(Guid documentId, String template)
    {
        // Loads the document through the normal, possibly cached, path and renders it with the
        // template whose name the caller gives.
        var document = await _documentService.Get(documentId);
        var html = await _templateRenderer.GetHTML(document, template);
        return html;
    }

    public async Task UpdateSearchIndexAsync(Guid id)
    {
        // Reads the document bypassing the cache so the token job works on the stored state. Only
        // after the job is queued are pending jobs scheduled and changes saved.
        PendingJobs.AddDocumentTokensChangedJob(await _documentService.GetBypassCache(id));
        await Core.Service<IJobService>.GetInstance().SchedulePendingJobs();
        await ChangeStorage.SaveChanges();
    }

    /// <summary>
    /// Rebuilds the PDF of a past state: the history point's snapshot supplies the scratches and
    /// the file name, while the template is resolved from the current document.
    /// </summary>
    public async Task<AttachmentFile> ShowScratchAsync(Guid documentId, Guid historyItemId, CancellationToken ct)
    {
        // Each failed lookup throws KeyNotFoundException naming the part that was missing.
        var document = await _documentService.Get(documentId) ?? throw new KeyNotFoundException("document");

        var point = document.History.SingleOrDefault(x => x.Id == historyItemId) ?? throw new KeyNotFoundException("point");

        var snapshot = await DocumentStorage.GetSnapshot(point) ?? throw new KeyNotFoundException("snapshot");

        var template = _partProvider.ResolveDocumentTemplate(document);

        // The PDF task is started before the scratches are read. It is then either awaited
        // directly or passed unawaited to OverlayScratches.
        var pdfTask = _documentTemplateService.GetPdfAsync(template, ct);

        var scratches = snapshot.GetDocumentPublishedScratches();

        Stream stream = scratches.Any() ?
            await _scratchService.OverlayScratches(pdfTask, scratches, ct) :
            await pdfTask;

        // Each call returns a new random Id. The stream is not disposed here, so whoever receives
        // the file owns it.
        return new AttachmentFile
        {
            Id = Guid.NewGuid(),
            FileName = $"{snapshot.Number}.pdf",
            FileStream = stream
        };
    }

    public async Task RegenerateTextAsync(Guid documentId)
    {
        // Inside the document's transaction, the text is re-rendered from the uncached copy with a
        // template named after the runtime class; for example, class Foo uses FooTextTemplate.
        await _documentService.ExecuteTransaction(documentId, async () =>
        {
            var document = await _documentService.GetBypassCache(documentId);
            document.Text = await _templateRenderer.GetHTML(document, $"{document.GetType().Name}TextTemplate");
            DocumentStorage.Update(document);
                
            return document;
        });

        // The search index is updated after the transaction, from details loaded afterwards, so it
        // reflects the new text.
        var dto = await _documentService.GetDetails(documentId);

        await _searchEngine.Update(dto);
    }

    public async Task RefreshServerOrgStructure()
    {
        // When fakes are configured, no request is sent.
        if(_orgStructureConfiguration.UseFakes) return;
        
        var client = _httpClientFactory.CreateClient();
        client.BaseAddress = new Uri(_orgStructureConfiguration.ApiHost);
        // The relative path is resolved against ApiHost. If the host has a last path segment
        // without a trailing slash, that segment is replaced rather than extended.
        await client.GetAsync("Admin/Refresh");
    }
}
