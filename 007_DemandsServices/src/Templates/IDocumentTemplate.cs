namespace Demands.Services.Templates;

using System.Collections.Generic;
using Core.Model;
using Core.Model.Documents;
using Core.Model.DocumentTypes;

/// <summary>
/// Генератор отображения документа
/// </summary>
public interface IDocumentTemplate : IDocumentPart<IDocumentTemplate>
{
    /// <summary>
    /// Name of the template.
    /// </summary>
    string Name { get; }
    /// <summary>
    /// Nullable id of the attachment holding the document scan; null means none is set.
    /// </summary>
    Guid? DocumentScanAttachmentId { get; set; }
    Document Document { get; set; }

    bool IsDigitalSigning { get; set; }

    /// <summary>
    /// Нужно ли включить лист ознакомления в файлы документа
    /// </summary>
    bool AddAcquaintance { get; set; }

    bool AddImplementation { get; set; }
    
    /// <summary>
    /// When true, the output is converted to PDF/A.
    /// </summary>
    bool ConvertToPdfA { get; set; }

    IReadOnlyCollection<Attachment> Attachments { get; set; }

    /// <summary>
    /// Read-only, unlike the other flags, so the implementation decides it.
    /// </summary>
    bool AddDocumentFooterToAttachments { get; }
    bool AddOutgoingCorrespondenceApprovementList { get; set; }
}

/// <summary>
/// Генератор отображения документа определённого типа
/// </summary>
public interface IDocumentTemplate<T> : IDocumentTemplate
    where T : Document
{
    new T Document { get; set; }
}
