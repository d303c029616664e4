// The smallest add-on, loaded by the host beside the composition root: its domain module (010) and
// infrastructure module (009) register this assembly's document type and field converters.
using Demands.Application;
using Demands.Core.Model.Documents;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Microsoft.Extensions.Configuration;
using Solo.Plugin.Infrastructure;
using Solo.Plugin.Module;
using Solo.Plugin.Module.DocumentFields;

namespace Demands.Example;

public sealed class AddOnDomainModule(IConfiguration configuration) : PluginDomainModule(configuration);

public sealed class AddOnInfrastructureModule(IConfiguration configuration) : PluginInfrastructureModule(configuration);

/// <summary>
/// A memo asking for a business trip: the shipped memo under its own id and name.
/// </summary>
public class BusinessTripTypeFactory(DocumentTypeActionListBuilder actionListBuilder, DocumentTypeTriggerListBuilder triggerListBuilder)
    : DemandTypeFactory<Document>(actionListBuilder, triggerListBuilder)
{
    public static readonly Guid Id = new("b0000000-0000-0000-0000-000000000001");

    public override Guid TypeId => Id;

    public override string Name => "Заявка на командировку";
}

/// <summary>
/// The trip's own fields: where to (text) and the day of departure (a date).
/// </summary>
public class BusinessTripFieldConverterProvider : IDocumentFieldConverterProvider
{
    public Guid? DocumentTypeId => BusinessTripTypeFactory.Id;

    public Dictionary<string, IDocumentFieldConverter> Get() => new()
    {
        ["destination"] = new StringDocumentFieldConverter(),
        ["departureDate"] = new DateTimeDocumentFieldConverter()
    };
}
