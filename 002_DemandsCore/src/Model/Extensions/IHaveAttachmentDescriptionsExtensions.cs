/*
 * Brings a document's attachment descriptions in line with an incoming version of the same
 * document, matched by Id. Descriptions absent from the incoming list are removed, matching ones
 * are updated in place, and unseen ones are appended. Security-classification numbering is
 * normalized on both paths: an unclassified document ends with mode None and no number, and a
 * number survives only in Manual mode. The incoming descriptions are themselves changed, and the
 * new ones are added to the document as the same objects.
 */
using System;
using System.Linq;
using Demands.Core.Model.Documents;

namespace Demands.Core.Model.Extensions;

public static class IHaveAttachmentDescriptionsExtensions
{
    public static void EditAttachmentDescriptions<TDocument>(this TDocument document, TDocument documentArgs)
        where TDocument : Document, IHaveAttachmentDescriptions
    {
        // ToList materializes the descriptions whose Id is missing from the incoming list before
        // RemoveRange changes the collection that ExceptBy would otherwise still be reading.
        var removedAttachmentDescriptions = document.AttachmentDescriptions.ExceptBy(documentArgs.AttachmentDescriptions, x => x.Id)
            .ToList();

        document.AttachmentDescriptions.RemoveRange(removedAttachmentDescriptions);
        
        foreach (var description in document.AttachmentDescriptions)
        {
            // First throws if no incoming description has this Id. The removal above ensures that
            // every remaining description has a match.
            var args = documentArgs.AttachmentDescriptions.First(x => x.Id == description.Id);
            description.AttachmentId = args.AttachmentId;
            description.Name = args.Name;
            description.Description = args.Description;
            // The document's classification overrides the requested mode, so an unclassified
            // document always forces None.
            description.SecurityClassificationNumberingMode = document.SecurityClassification == SecurityClassification.None
                ? SecurityClassificationNumberingMode.None
                : args.SecurityClassificationNumberingMode;
            // Only Manual keeps the supplied number. None and Automatic clear it, and any other
            // enum value throws.
            description.SecurityClassificationNumber = description.SecurityClassificationNumberingMode switch
            {
                SecurityClassificationNumberingMode.Manual => args.SecurityClassificationNumber,
                SecurityClassificationNumberingMode.None => null,
                SecurityClassificationNumberingMode.Automatic => null,
                _ => throw new ArgumentOutOfRangeException(nameof(args.SecurityClassificationNumberingMode)),
            };
        }

        // These rules change the incoming descriptions, which happens after existing ones were
        // updated, so they reach only the newly added descriptions below; the loop above applies
        // the same outcome to existing ones. An unclassified document forces mode None and no
        // number on them.
        if (document.SecurityClassification == SecurityClassification.None)
        {
            documentArgs.AttachmentDescriptions.ForEach(x =>
            {
                x.SecurityClassificationNumber = null;
                x.SecurityClassificationNumberingMode = SecurityClassificationNumberingMode.None;
            });
        }
        else
        {
            // Here the mode is left as sent, so a new description in Automatic mode keeps
            // Automatic with a null number.
            documentArgs.AttachmentDescriptions.Where(x => x.SecurityClassificationNumberingMode != SecurityClassificationNumberingMode.Manual)
                .ForEach(x =>
                {
                    x.SecurityClassificationNumber = null;
                });
        }
        
        // This is computed after the updates, so an incoming description whose Id already exists
        // is not added twice; only unseen Ids are appended.
        var addedAttachmentDescriptions = documentArgs.AttachmentDescriptions.ExceptBy(document.AttachmentDescriptions, x => x.Id)
            .ToList();

        document.AttachmentDescriptions.AddRange(addedAttachmentDescriptions);
    }
}
