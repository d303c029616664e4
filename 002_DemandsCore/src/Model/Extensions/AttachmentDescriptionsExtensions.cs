/*
 * Helpers for attachment descriptions: appending plain text as a description, and testing a
 * possibly null description for blank text.
 */
using System.Collections.Generic;

namespace Demands.Core.Model.Extensions
{
    public static class AttachmentDescriptionsExtensions
    {
        /// <summary>
        /// The new description is always created with numbering mode None.
        /// </summary>
        public static void Add(this List<AttachmentDescription> self, string text)
        {
            var description = new AttachmentDescription
                              {
                                  Description = text,
                                  SecurityClassificationNumberingMode = SecurityClassificationNumberingMode.None
                              };

            self.Add(description);
        }
        
        /// <summary>
        /// A null description counts as blank, as does one whose text is null or whitespace.
        /// </summary>
        public static bool IsNullOrWhiteSpace(this AttachmentDescription self)
        {
            if (self == null)
            {
                return true;
            }
            
            return self.Description.IsNullOrWhiteSpace();
        }
    }
}
