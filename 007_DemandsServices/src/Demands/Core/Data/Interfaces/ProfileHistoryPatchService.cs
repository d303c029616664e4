/*
 * Applies every injected patch rule whose IsMatch accepts the document to the given history list.
 * Matching rules change the list in place, either synchronously or by awaiting each rule in turn.
 */
using Demands.Core.Model;
using Demands.Core.Model.Documents;

namespace Demands.Core.Data.Interfaces;

public class ProfileHistoryPatchService
{
    private IEnumerable<IProfileHistoryPatchRule> _patchRules;

    public ProfileHistoryPatchService(IEnumerable<IProfileHistoryPatchRule> patchRules)
    {
        _patchRules = patchRules;
    }

    public void Apply(Document document, List<ProfileHistoryItem> items)
    {
        _patchRules.Where(x => x.IsMatch(document))
            .ForEach(x => x.Apply(document, items));
    }

    public async Task ApplyAsync(Document document, List<ProfileHistoryItem> items)
    {
        // Matching rules are collected before any of them run. Each one is awaited before the next
        // starts, so the rules touch the list one after another.
        var rulesToApply = _patchRules.Where(x => x.IsMatch(document)).ToList();
        
        foreach (var rule in rulesToApply)
        {
            await rule.ApplyAsync(document, items);
        }
    }
}
