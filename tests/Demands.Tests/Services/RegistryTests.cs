/*
 * Checks IRegistryService and DocumentNumberProvider through a fresh ServicesHost per test. A
 * registry number is its components rendered in list order, with the Counter component advanced on
 * each ReserveNumber; registries count separately, and SetCounter sets the last value so the next
 * reservation is one above it. Components are validated before use, a saved registry is read back
 * from RegistryStorage, and document numbers carry a yyMM prefix with a value that rises by one.
 */
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Registries;

namespace Demands.Tests.Services;

[Collection("Service locator")]
public class RegistryTests
{
    /// <summary>
    /// Every test registry shares this name and the Continue retroactive strategy; only the
    /// component list, copied into a new List, differs.
    /// </summary>
    private static Registry Registry(params RegistryNumberComponent[] components) => new()
    {
        Name = "Входящие",
        RetroactiveRegistrationStrategy = new RetroactiveRegistrationStrategy { Type = RetroactiveRegistrationStrategyType.Continue },
        NumberComponents = components.ToList()
    };

    /// <summary>
    /// Value stays null unless given, as for Counter components, whose text comes from the counter.
    /// </summary>
    private static RegistryNumberComponent Component(string typeName, string? value = null) => new() { TypeName = typeName, Value = value };

    [Fact]
    public async Task A_registry_number_reserved_twice_in_a_row_gives_consecutive_numbers()
    {
        using var host = new ServicesHost();
        var registries = host.Get<IRegistryService>();
        var registry = Registry(Component("Text", "ВХ"), Component("Separator", "-"), Component("Counter"));

        var first = await registries.ReserveNumber(new Document(), registry, DateTime.Now);
        var second = await registries.ReserveNumber(new Document(), registry, DateTime.Now);

        // Text "ВХ", separator "-" and the counter render as ВХ-1 and then ВХ-2, so the first
        // reservation starts at 1.
        Assert.Equal(("ВХ-1", "ВХ-2"), (first, second));
    }

    [Fact]
    public async Task Each_registry_counts_on_its_own_and_the_counter_can_be_set()
    {
        using var host = new ServicesHost();
        var registries = host.Get<IRegistryService>();
        var (incoming, outgoing) = (Registry(Component("Counter")), Registry(Component("Counter"), Component("Text", "/исх")));

        // Only the outgoing registry is set, to 41; its next number is 42 followed by its text,
        // while the incoming one still starts at 1.
        registries.SetCounter(outgoing, 41);

        Assert.Equal("1", await registries.ReserveNumber(new Document(), incoming, DateTime.Today));
        Assert.Equal("42/исх", await registries.ReserveNumber(new Document(), outgoing, DateTime.Today));
    }

    [Fact]
    public async Task A_saved_registry_is_read_back_from_the_storage()
    {
        using var host = new ServicesHost();
        var registry = Registry(Component("Text", "ВХ"), Component("Separator", "-"), Component("Counter"));
        registry.RetroactiveRegistrationStrategy.FractionNumberSeparator = "/";

        await host.Get<IRegistryService>().CreateOrUpdate(registry);
        // Read from RegistryStorage directly: a different instance with equal values shows the
        // registry went through storage, separator and component order included.
        var stored = await RegistryStorage.Get(registry.Id, CancellationToken.None);

        Assert.NotSame(registry, stored);
        Assert.Equal(("Входящие", RetroactiveRegistrationStrategyType.Continue, "/"), (stored.Name, stored.RetroactiveRegistrationStrategy.Type, stored.RetroactiveRegistrationStrategy.FractionNumberSeparator));
        Assert.Equal([("Text", "ВХ"), ("Separator", "-"), ("Counter", null)], stored.NumberComponents.Select(x => (x.TypeName, x.Value)));
    }

    [Fact]
    public void The_example_renders_each_component()
    {
        using var host = new ServicesHost();

        var example = host.Get<IRegistryService>().GetNumberExample([Component("Text", "ВХ"), Component("Separator", "/"), Component("Counter")]);

        // The example renders Text and Separator by their values and the counter as a fixed 5.
        Assert.Equal(["ВХ", "/", "5"], example);
    }

    /// <summary>
    /// Each row builds components that ValidateComponents refuses: a leading separator, two
    /// counters, a Text component left without a value, and an unknown type name.
    /// </summary>
    [Theory]
    [InlineData("Separator", "Counter")]
    [InlineData("Counter", "Counter")]
    [InlineData("Text", "Counter")]
    [InlineData("Unknown", "Counter")]
    public void Invalid_components_are_refused(string first, string second)
    {
        using var host = new ServicesHost();
        var components = new List<RegistryNumberComponent> { Component(first, first == "Separator" ? "-" : null), Component(second) };

        Assert.Throws<ValidationException>(() => host.Get<IRegistryService>().ValidateComponents(components));
    }

    [Fact]
    public async Task A_registration_date_in_the_future_is_refused()
    {
        using var host = new ServicesHost();

        // A registration date one day after today is already refused.
        await Assert.ThrowsAsync<ValidationException>(() =>
            host.Get<IRegistryService>().ReserveNumber(new Document(), Registry(Component("Counter")), DateTime.Today.AddDays(1)));
    }

    [Fact]
    public void Document_numbers_follow_each_other_within_the_month()
    {
        using var host = new ServicesHost();
        var numbers = host.Get<DocumentNumberProvider>();

        var (first, second) = (numbers.GetNewNumber(), numbers.GetNewNumber());
        var document = new Document { SecurityClassification = SecurityClassification.SecurityInternal };
        numbers.SetSecurityNumberIfPossible(document, DateTime.Today);

        // Two numbers drawn in a row share the current month's yyMM prefix and differ by one in
        // value.
        Assert.Equal((DateTime.Now.ToString("yyMM"), first.Value + 1), (second.Prefix, second.Value));
        // A SecurityInternal document gets an "ОК-" number, which IsSecurityClassificationNumber
        // then recognises.
        Assert.StartsWith("ОК-", document.SecurityClassificationNumber);
        Assert.True(numbers.IsSecurityClassificationNumber(document.SecurityClassificationNumber));
    }
}
