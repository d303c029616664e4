/*
 * Moves a document's attachment list, stored in a custom field named by the subclass, into the
 * "attachmentDescriptions" field. A list of strings becomes descriptions whose Name and
 * Description are both the string. An existing description list is kept, but each entry whose Id
 * matches a stored attachment gets that Id moved to AttachmentId and receives a new Id.
 */
using System.Data;
using Demands.Core;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Services.Attachments;
using Demands.Storage.Patches;

namespace Demands.Infrastructure.Patches;

public abstract class AttachmentDescriptionDocumentPatch<TDocument> : DocumentMigrationPatch<TDocument>
    where TDocument : Document
{
    protected abstract string GetFieldName();

    private static IAttachmentService AttachmentService => Service<IAttachmentService>.GetInstance();

    public override DateOnly PatchDate => new(2025, 06, 2);

    protected override async Task ApplyPatchAsync(TDocument document, DocumentDataDTO dataDTO)
    {
        var fieldName = GetFieldName();
        // Documents without the field are left unchanged.
        if (document.CustomFields.TryGetValue(fieldName, out var value))
        {
            List<AttachmentDescription> attachmentDescriptions;
            switch (value)
            {
                case List<string> stringValues:
                    attachmentDescriptions = stringValues.Select(stringValue => new AttachmentDescription()
                    {
                        Name = stringValue,
                        Description = stringValue,
                        SecurityClassificationNumberingMode = SecurityClassificationNumberingMode.Default
                    }).ToList();
                    break;
                case List<AttachmentDescription> descriptions:
                    attachmentDescriptions = await MigrateAttachmentDescriptions(descriptions);
                    break;
                // Any other stored type, including a null value, stops the patch with an
                // exception.
                default:
                    throw new InvalidExpressionException($"Wrong type of attachmentDescriptions {value}");
            }

            // Removing first means a field that is itself named attachmentDescriptions gets
            // replaced rather than added twice.
            document.CustomFields.Remove(fieldName);
            document.CustomFields.Add("attachmentDescriptions", attachmentDescriptions);
        }
    }

    private async Task<List<AttachmentDescription>> MigrateAttachmentDescriptions(List<AttachmentDescription> descriptions)
    {
        // Entries that already have AttachmentId are skipped, so running the patch again leaves
        // them alone. An entry whose Id finds no attachment is kept as it is.
        foreach (var description in descriptions.Where(x => x.AttachmentId == null))
        {
            var attachment = await AttachmentService.TryGetAttachment(description.Id);
            if (attachment == null)
            {
                continue;
            }

            description.AttachmentId = description.Id;
            description.Id = Guid.NewGuid();
        }

        return descriptions;
    }
}
