/*
 * Builds the printed text of an attachment description. It appends the attachment's classification
 * number and a Russian restriction label only when the document's classification and the
 * attachment's numbering mode are both set.
 */
using Demands.Core.Model;
using System.Collections.Generic;

namespace Demands.Templates.Extensions
{
    public static class AttachmentDescriptionExtensions
    {
        public static string GetAttachmentDescriptionText(this AttachmentDescription attachmentDescription, SecurityClassification securityClassification)
        {
            // If either value is None, the bare description is returned, with no number and no
            // label.
            if (securityClassification == SecurityClassification.None 
                || attachmentDescription.SecurityClassificationNumberingMode == SecurityClassificationNumberingMode.None)
            {
                return attachmentDescription.Description;
            }
            var parts = new List<string> {attachmentDescription.Description};
            if (!attachmentDescription.SecurityClassificationNumber.IsNullOrEmpty())
            {
                parts.Add(attachmentDescription.SecurityClassificationNumber);
            }
            // Any classification other than None and ForServiceUsage gets the "confidential"
            // label. For example, "Plan" with number "12" under ForServiceUsage gives "Plan, 12,
            // для служебного пользования".
            var part = securityClassification == SecurityClassification.ForServiceUsage
                ? "для служебного пользования"
                : "конфиденциально";
            parts.Add(part);

            return string.Join(", ", parts);
        }
    }
}
