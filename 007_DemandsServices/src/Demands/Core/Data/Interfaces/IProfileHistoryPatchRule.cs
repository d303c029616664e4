using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Core.Data.Interfaces;

/// <summary>
/// A rule that amends the profile history items of a document before they are stored.
/// </summary>
public interface IProfileHistoryPatchRule
{
    bool IsMatch(Document document);

    /// <summary>
    /// Changes the list in place.
    /// </summary>
    void Apply(Document document, List<ProfileHistoryItem> items);

    /// <summary>
    /// Changes the list in place.
    /// </summary>
    Task ApplyAsync(Document document, List<ProfileHistoryItem> items);
}
