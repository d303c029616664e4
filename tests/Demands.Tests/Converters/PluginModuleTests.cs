/*
 * Registers DemandsModule together with a PluginInfrastructureModule subclass declared here, then
 * checks that the converter types nested in this assembly are picked up. The Tag view converter
 * rewrites Tag text and CanEdit, and AddOnFieldProvider supplies field converters for one document
 * type. Neither is registered by hand, so their effect shows they were found in the plug-in
 * module's assembly. The Marker singleton records which assembly the module's RegisterServices
 * override received, and the last assertion expects it to be this one.
 */
using System.Reflection;
using AutoMapper;
using Demands.Application;
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Converters;
using Demands.Core.Converters.View;
using Demands.Core.Model;
using Demands.Infrastructure;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Solo.Plugin.Module.DocumentFields;
using Solo.Plugin.Infrastructure;

namespace Demands.Tests.Converters;

/// <summary>
/// An add-on's infrastructure module (009) beside the composition root: its assembly's field
/// converter providers and DTO converters are registered and used.
/// </summary>
[Collection("Service locator")]
public class PluginModuleTests
{
    [Fact]
    public void Plugin_infrastructure_module_registers_the_add_on_converters()
    {
        var services = new ServiceCollection();
        new DemandsModule(CompositionRootTests.Configuration()).RegisterServices(services);
        // Registered after the composition root; its RegisterServices override receives an
        // assembly, which is recorded in Marker.
        new AddOnInfrastructureModule(CompositionRootTests.Configuration()).RegisterServices(services);
        using var provider = services.BuildServiceProvider();
        using var jobs = DemandsModule.Start(provider);
        using var operation = DemandsModule.BeginOperation(provider, WellKnownApplication.Demands);

        var view = new Tag { Id = Guid.NewGuid(), Text = "срочно" }.ToViewDTO();
        var fields = Service<IDocumentFieldService>.GetInstance();
        var values = new Dictionary<string, object> { ["labels"] = new List<string> { "а", "б" } };

        // Comes from AddOnTagViewConverter: the text gets a leading '#' and CanEdit is true.
        Assert.Equal("#срочно", view.Text);
        Assert.True(view.CanEdit);
        var data = fields.ConvertToDataDTO(AddOnFieldProvider.TypeId, values);
        Assert.Equal(["а", "б"], (List<string>)fields.ConvertFromDataDTO(AddOnFieldProvider.TypeId, data)["labels"]);
        // Another type id has no labels converter, since AddOnFieldProvider is bound to TypeId, so
        // the view type falls back to string.
        Assert.Equal(typeof(string), fields.GetViewDTOType(Guid.NewGuid(), "labels"));
        // API strings become numbers through NumberDocumentFieldConverter, "7" to 7, while a null
        // value stays null.
        Assert.Equal([7, null], fields.ConvertFromApiDTO(AddOnFieldProvider.TypeId, new Dictionary<string, object> { ["count"] = "7", ["cleared"] = null }).Values);
        var emptyStaff = new Dictionary<string, object> { ["staff"] = null };
        // A null employee list must survive the trip from view form to domain form and back.
        Assert.Null(fields.ConvertToViewDTO(AddOnFieldProvider.TypeId, fields.ConvertFromViewDTO(AddOnFieldProvider.TypeId, emptyStaff))["staff"]);
        Assert.Equal(typeof(AddOnInfrastructureModule).Assembly, provider.GetRequiredService<AddOnInfrastructureModule.Marker>().Assembly);
    }

    private sealed class AddOnInfrastructureModule(IConfiguration configuration) : PluginInfrastructureModule(configuration)
    {
        public sealed class Marker(Assembly assembly)
        {
            public Assembly Assembly { get; } = assembly;
        }

        protected override void RegisterServices(IServiceCollection services, Assembly assembly) =>
            services.AddSingleton(new Marker(assembly));
    }

    private sealed class AddOnTagViewConverter : AutomapperViewDTOConverter<Tag, TagViewDTO>
    {
        /// <summary>
        /// Only the Tag to TagViewDTO direction is configured by this converter.
        /// </summary>
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<Tag, TagViewDTO> config)
        {
            config.ForMember(x => x.Text, x => x.MapFrom(c => "#" + c.Text));
            config.ForMember(x => x.CanEdit, x => x.MapFrom(c => true));
            // Token is not mapped from Tag and is left at its default.
            config.ForMember(x => x.Token, x => x.Ignore());
        }
    }

    private sealed class AddOnFieldProvider : IDocumentFieldConverterProvider
    {
        public static readonly Guid TypeId = new("a0000000-0000-0000-0000-000000000001");

        public Guid? DocumentTypeId => TypeId;

        public Dictionary<string, IDocumentFieldConverter> Get() => new()
        {
            ["labels"] = new StringListDocumentFieldConverter(),
            ["count"] = new NumberDocumentFieldConverter(),
            ["cleared"] = new NumberDocumentFieldConverter(),
            ["staff"] = new Core.Converters.DocumentFields.EmployeeDetailsListDocumentFieldConverter()
        };
    }
}
