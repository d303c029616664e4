using Demands.Core;
using Demands.Core.Data.API;
using Demands.Core.Model;

namespace Demands.Services;

/// <summary>
/// Document numbers in texts ("2403.15") are the links: the linked documents are the stored ones
/// with those numbers, and a number is rendered as a link to its document's page
/// (<see cref="DemandsConfiguration.DocumentUrlFormat"/>). Numbers already inside a link are skipped;
/// a missing text is passed over.
/// </summary>
public class DocumentTextFormatter(DemandsConfiguration configuration) : IDocumentTextFormatter
{
    public async Task<List<DocumentInfo>> GetLinkedDocuments(IEnumerable<string> sources)
    {
        var numbers = sources
            .Where(x => !string.IsNullOrEmpty(x))
            .SelectMany(DocumentNumber.FindAllMatches)
            .Select(x => x.Value)
            .Distinct()
            .ToList();
        return numbers.Count == 0 ? [] : (await DocumentStorage.GetInfosByNumbers(numbers)).DistinctBy(x => x.Id).ToList();
    }

    public string FormatLinkedDocuments(string text, IEnumerable<DocumentInfo> references, Guid documentId)
    {
        if (string.IsNullOrEmpty(text))
        {
            return text;
        }

        var byNumber = references
            .Where(x => x.Id != documentId && x.Number != null)
            .GroupBy(x => x.Number.ToString())
            .ToDictionary(x => x.Key, x => x.First());
        var urlFormat = configuration.DocumentUrlFormat ?? "/#/docs/all/doc/{0}";

        // Replaced from the end, so the positions of earlier matches stay valid.
        foreach (var match in DocumentNumber.FindAllMatches(text).OrderByDescending(x => x.Index))
        {
            if (byNumber.TryGetValue(match.Value, out var reference))
            {
                var link = $"<a href=\"{string.Format(urlFormat, reference.Id)}\">{match.Value}</a>";
                text = text[..match.Index] + link + text[(match.Index + match.Length)..];
            }
        }

        return text;
    }
}
