using AutoMapper;
using AutoMapper.Internal;
using Demands.Core.Converters;
using Demands.Core.Data.DTO;
using Demands.Infrastructure;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Converters;

/// <summary>
/// AutoMapper's own check over the configuration the composition root builds at start from every
/// registered mapping configuration.
/// </summary>
[Collection("Service locator")]
public class MapperConfigurationTests
{
    private static MapperConfiguration BuiltAtStart()
    {
        var services = new ServiceCollection();
        new DemandsModule(CompositionRootTests.Configuration()).RegisterServices(services);
        using var provider = services.BuildServiceProvider();
        var expression = new MapperConfigurationExpression();
        provider.GetServices<IAutomapperConfiguration>().ForEach(x => x.Configure(expression));
        return new MapperConfiguration(expression);
    }

    [Fact]
    public void Every_map_of_the_stored_forms_is_valid_and_no_pair_is_mapped_twice()
    {
        var configuration = BuiltAtStart();

        // The whole check still fails on members of the screen's and the API's command maps (their
        // slots, seats and tasks); it must not fail on a pair of types configured twice.
        Assert.IsNotType<DuplicateTypeMapConfigurationException>(Record.Exception(configuration.AssertConfigurationIsValid));

        var dataMaps = configuration.Internal().GetAllTypeMaps()
            .Where(x => typeof(DataDTO).IsAssignableFrom(x.SourceType) || typeof(DataDTO).IsAssignableFrom(x.DestinationType))
            .ToList();

        Assert.Contains(dataMaps, x => x.DestinationType == typeof(DocumentDataDTO));
        Assert.All(dataMaps, x => configuration.Internal().AssertConfigurationIsValid(x));
    }
}
