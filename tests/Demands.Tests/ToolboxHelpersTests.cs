using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;
using System.Text;
using Solo.Toolbox.Chains;

namespace Demands.Tests;

/// <summary>
/// The toolbox helpers whose rules the jobs rest on: the org-structure view builders run as an
/// ordered chain, derived ids come from Xor, contractors compare their lists with ListEquals,
/// attachments are hashed with ComputeSHA256, and display texts come from Capitalize/GetDisplayName.
/// </summary>
public class ToolboxHelpersTests
{
    private class Step(string name, params string[] dependsOn) : IChainStep
    {
        public string Name { get; } = name;

        public bool IsDependentOn(IChainStep step) => dependsOn.Contains(((Step)step).Name);
    }

    private enum Sample
    {
        [Display(Name = "На исполнении")]
        Implementing,
        Draft,
    }

    [Fact]
    public async Task ChainRunner_runs_each_step_after_the_steps_it_depends_on()
    {
        var runner = new ChainRunner<Step>([
            new Step("relations", "appointments", "orgUnits"),
            new Step("appointments", "orgUnits"),
            new Step("orgUnits"),
        ]);

        var order = new List<string>();
        await runner.Run(x => { order.Add(x.Name); return Task.CompletedTask; });

        Assert.Equal(["orgUnits", "appointments", "relations"], order);
        Assert.Throws<InvalidOperationException>(() => new ChainRunner<Step>([new Step("a", "b"), new Step("b", "a")]));
    }

    [Fact]
    public void Xor_derives_a_stable_id_that_xoring_again_undoes()
    {
        var id = Guid.NewGuid();
        var salt = Guid.NewGuid();

        var derived = id.Xor(salt);

        Assert.NotEqual(id, derived);
        Assert.Equal(derived, salt.Xor(id));
        Assert.Equal(id, derived.Xor(salt));
    }

    [Fact]
    public void ListEquals_compares_elements_in_order()
    {
        Assert.True(new List<int> { 1, 2 }.ListEquals(new List<int> { 1, 2 }));
        Assert.False(new List<int> { 1, 2 }.ListEquals(new List<int> { 2, 1 }));
        Assert.False(new List<int> { 1 }.ListEquals(null));
    }

    [Fact]
    public void ComputeSHA256_hashes_the_stream_content()
    {
        var content = Encoding.UTF8.GetBytes("приказ");

        Assert.Equal(SHA256.HashData(content), new MemoryStream(content).ComputeSHA256());
    }

    [Fact]
    public void Capitalize_and_GetDisplayName_give_the_display_texts()
    {
        Assert.Equal("Начальник отдела", "начальник отдела".Capitalize());
        Assert.Equal("На исполнении", Sample.Implementing.GetDisplayName());
        Assert.Equal("Draft", Sample.Draft.GetDisplayName());
    }
}
