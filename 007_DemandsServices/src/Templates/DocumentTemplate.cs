using System;
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Templates;

public class DocumentTemplate : DocumentTemplate<Document>
{
}

/// <summary>
/// Print model for a document. The template name comes from the document type's printing template.
/// </summary>
public abstract class DocumentTemplate<T> : Template, IDocumentTemplate<T>
    where T : Document
{
    /// <summary>
    /// Needs Document to be set before the name is read.
    /// </summary>
    public override string Name => Document.Type.PrintingTemplate;

    /// <summary>
    /// Id вложения для подписания при отправке на ЭА.
    /// </summary>
    public Guid? DocumentScanAttachmentId { get; set; }
    
    /// <summary>
    /// Defaults to empty rather than null, so callers can enumerate without a check.
    /// </summary>
    public IReadOnlyCollection<Attachment> Attachments { get; set; } = Array.Empty<Attachment>();

    public T Document { get; set; }

    /// <summary>
    /// The untyped interface setter casts, so a document of the wrong type throws on assignment.
    /// </summary>
    Document IDocumentTemplate.Document
    {
        get => Document;
        set => Document = (T)value;
    }

    // Нужно для временной подписи
    public bool IsDigitalSigning { get; set; }
    
    // Нужно для подписания входящих писем в случае ошибки при подписании документа через издателя
    public bool AddAcquaintance { get; set; } = false;
    
    // Нужно для подписания входящих писем в случае ошибки при подписании документа через издателя
    public bool AddImplementation { get; set; } = false;
    
    /// <summary>
    /// Нужно ли конвертировать файл вложения документа в формат PDF/A. Для регистрации необходимости применить конвертацию.
    /// </summary>
    public bool ConvertToPdfA { get; set; } = false;

    /// <summary>
    /// Нужно ли добавлять подвал документа во вложения. true - для входящих писем.
    /// </summary>
    public bool AddDocumentFooterToAttachments => Document.Type.AddFooterDocumentAttachments;
    
    /// <summary>
    /// Set per request; defaults to false.
    /// </summary>
    public bool AddOutgoingCorrespondenceApprovementList { get; set; }
}
