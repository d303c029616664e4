/*
 * Projects a list item into DocumentInfo, copying id, title and type and parsing the stored number
 * string with DocumentNumber.ParseExact.
 */
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Services.Extensions
{
    public static class DocumentListItemExtensions
    {
        public static DocumentInfo ToInfo(this DocumentListItem self)
        {
            return new DocumentInfo()
            {
                Id = self.Id,
                Title = self.Title,
                Type = self.Type,
                Number = DocumentNumber.ParseExact(self.Number)
            };
        }
    }
}
