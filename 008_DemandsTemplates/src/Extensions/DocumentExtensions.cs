/*
 * Gives a document's HTML title: its number as text, or the Russian word for "draft" when the
 * number equals DocumentNumber.Draft.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Templates.Extensions
{
    public static class DocumentExtensions
    {
        public static string GetHtmlTitle(this Document self)
        {
            if (self.Number != DocumentNumber.Draft)
            {
                return self.Number.ToString();
            }
            return "Черновик";
        }
    }
}
