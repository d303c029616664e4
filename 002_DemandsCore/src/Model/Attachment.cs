using System.Collections.Generic;
using System.IO;
using Solo.Toolbox.Extensions;

namespace Demands.Core.Model;

public class Attachment : Entity, IAttachment
{
    public string FileName { get; set; } = null!;
    public byte[] Hash { get; set; } = null!;
    public long FileSize { get; set; }

    /// <summary>
    /// Связанные с текущим вложения вьюверов
    ///
    /// Содержит все конвертированные пдф/зиду файлы, а так же изображения созданные из html файлов
    ///
    /// Данные свойства не сериализуются в документ
    /// Заполняется отдельным запросом с возможностью переопределения (<see cref="GetAttachmentsQuery"/>)
    /// По умолчанию не заполняется
    /// </summary>
    public IReadOnlyList<Attachment> NestedAttachments { get; set; } = new List<Attachment>();

    /// <summary>
    /// A blank file name falls back to the entity's default text.
    /// </summary>
    public override string ToString() => !FileName.IsNullOrWhiteSpace() ? FileName : base.ToString();

    /// <summary>
    /// A valid name must be non-empty, contain no invalid file-name characters and have an
    /// extension; "a.pdf" passes while "a" fails.
    /// </summary>
    public bool IsFileNameValid() =>
        !FileName.IsNullOrEmpty() && !FileName.ContainsAny(Path.GetInvalidFileNameChars()) && Path.HasExtension(FileName);
}
