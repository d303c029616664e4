/*
 * Builds the program's own service graph for each check and verifies how a document, a command and
 * custom field values become their view, API and data forms and come back. Run registers
 * DemandsModule's services plus FieldProvider, starts the module's jobs, opens an operation for
 * the Demands application and runs the body inside it. The Service<T>.GetInstance() calls in the
 * bodies are therefore made while that operation is open. The bodies return 0 only because Run
 * needs a result type, and FieldProvider gives the classification field an enum converter for any
 * document type.
 */
using Demands.Application;
using Demands.Application.View.DTO;
using Demands.Core;
using Demands.Core.Converters;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Application.View.DTO.Command.Documents;
using Demands.DTO.DocumentDetails;
using Demands.Infrastructure;
using Demands.Services;
using Demands.Core.Model.DocumentTypes;
using Microsoft.Extensions.DependencyInjection;
using Solo.Plugin.Module.DocumentFields;

namespace Demands.Tests.Converters;

/// <summary>
/// Conversions as the program joins them: the converters registered from the composition root, the
/// mapper built at start, each converter found through DTOConverter by its mark.
/// </summary>
[Collection("Service locator")]
public class ConverterTests
{
    /// <summary>
    /// Every call builds a fresh ServiceCollection and provider, so nothing carries over between
    /// checks. After action returns, the using declarations dispose the operation, then the jobs,
    /// then the provider.
    /// </summary>
    private static T Run<T>(Func<T> action)
    {
        var services = new ServiceCollection();
        new DemandsModule(CompositionRootTests.Configuration()).RegisterServices(services);
        // Added after the module's own registrations; the classification conversions asserted
        // below depend on this provider.
        services.AddSingleton<IDocumentFieldConverterProvider>(new FieldProvider());
        using var provider = services.BuildServiceProvider();
        using var jobs = DemandsModule.Start(provider);
        using var operation = DemandsModule.BeginOperation(provider, WellKnownApplication.Demands);
        return action();
    }

    [Fact]
    public void Document_is_converted_to_its_view_and_api_DTOs_by_mark() => Run(() =>
    {
        var type = new DocumentType { Id = Guid.NewGuid(), Name = "Служебная записка", Category = "Документы" };
        var document = new Document
        {
            Id = Guid.NewGuid(), Title = "Служебная записка", Type = type, Number = new DocumentNumber("2503", 7),
            SecurityClassification = SecurityClassification.Internal,
            CustomFields = { ["classification"] = SecurityClassification.Internal }
        };
        document.AcquaintanceDistribution.OrgUnits.Add(Service<IOrgUnitService>.GetInstance().GetRoot());

        var view = document.ToViewDTO();
        // Converters are looked up by mark, source type and target type. Single throws unless
        // exactly one API converter from Document to DocumentApiDTO is registered.
        var api = Service<DTOConverter>.GetInstance().Get(DTOConverterMark.Api, typeof(Document), typeof(DocumentApiDTO)).Single().ConvertToDTO(document);

        Assert.Equal("Служебная записка", view.Title);
        Assert.Equal(document.Number.ToString(), view.Number);
        Assert.Equal(type.Name, view.DocumentType.Name);
        Assert.Equal("ДСП", view.SecurityClassification.Name);
        // The custom field goes through FieldProvider's enum converter and must show the same
        // display name as the SecurityClassification property.
        Assert.Equal("ДСП", ((EnumValueViewDTO)view.CustomFields["classification"]).Name);
        // The root org unit added above must come back with the name and chief's name held in the
        // configured data.
        var receiver = Assert.Single(view.AcquaintanceDistribution.OrgUnits);
        Assert.Equal("ООО «Ромашка»", receiver.Name);
        Assert.Equal("Иванов И.И.", receiver.BossName);
        Assert.IsType<DocumentApiDTO>(api);
        return 0;
    });

    [Fact]
    public void Command_goes_to_its_view_DTO_and_back_onto_the_document() => Run(() =>
    {
        var document = new Document { Id = Guid.NewGuid(), Type = new DocumentType { Id = Guid.NewGuid(), Name = "Служебная записка" } };
        var command = new RevokeDocumentCommand { Id = Guid.NewGuid(), Document = document, Comment = "Отозван автором" };

        var view = command.ToViewDTO<RevokeDocumentCommandViewDTO>();
        // FromViewDTO is handed the document to attach the command to. The Same check below shows
        // the command is bound to that instance, not to a copy built from the view's ids.
        var back = (RevokeDocumentCommand)view.FromViewDTO(document);

        Assert.Equal(document.Id, view.DocumentId);
        Assert.Equal(document.Type.Id, view.DocumentTypeId);
        Assert.Equal("Отозван автором", view.Comment);
        Assert.Equal(command.Id, back.Id);
        Assert.Equal(command.Comment, back.Comment);
        Assert.Same(document, back.Document);
        return 0;
    });

    [Fact]
    public void Custom_field_is_converted_to_data_view_and_api_values() => Run(() =>
    {
        var fields = Service<IDocumentFieldService>.GetInstance();
        // A random type id still gets the classification converter because FieldProvider has no
        // DocumentTypeId. The note field has no converter at all.
        var typeId = Guid.NewGuid();
        var values = new Dictionary<string, object> { ["classification"] = SecurityClassification.Internal, ["note"] = "текст" };

        var data = fields.ConvertToDataDTO(typeId, values);
        var view = fields.ConvertToViewDTO(typeId, values);
        var api = fields.ConvertToApiDTO(typeId, values);

        // The data form of the enum value is the string "1". The data, view and API forms must
        // each turn back into the same enum value.
        Assert.Equal("1", data["classification"]);
        Assert.Equal(SecurityClassification.Internal, fields.ConvertFromDataDTO(typeId, data)["classification"]);
        Assert.Equal(SecurityClassification.Internal, fields.ConvertFromViewDTO(typeId, view)["classification"]);
        Assert.IsType<string>(api["classification"]);
        Assert.Equal(3, ((EnumValueViewDTO)view["classification"]).PossibleValues.Length);
        Assert.Equal(SecurityClassification.Internal, fields.ConvertFromApiDTO(typeId, api)["classification"]);
        Assert.Equal("текст", data["note"]);
        Assert.Equal(typeof(EnumValueViewDTO), fields.GetViewDTOType(typeId, "classification"));
        Assert.Equal(typeof(string), fields.GetViewDTOType(typeId, "note"));
        return 0;
    });

    [Fact]
    public void Null_field_value_stays_null_in_every_form() => Run(() =>
    {
        var fields = Service<IDocumentFieldService>.GetInstance();
        var values = new Dictionary<string, object> { ["classification"] = null };

        // Each call uses a new type id. The indexer throws on a missing key, so the key must still
        // be present with a null value. ConvertFromApiDTO is handed the plain domain dictionary as
        // API values.
        Assert.Null(fields.ConvertToDataDTO(Guid.NewGuid(), values)["classification"]);
        Assert.Null(fields.ConvertToViewDTO(Guid.NewGuid(), values)["classification"]);
        Assert.Null(fields.ConvertFromApiDTO(Guid.NewGuid(), values)["classification"]);
        return 0;
    });

    /// <summary>
    /// The field converters an add-on gives for every document type: the plug-in's (009) enum field.
    /// </summary>
    private sealed class FieldProvider : IDocumentFieldConverterProvider
    {
        /// <summary>
        /// Null makes the provider apply to every document type, which the random type ids above
        /// rely on.
        /// </summary>
        public Guid? DocumentTypeId => null;

        public Dictionary<string, IDocumentFieldConverter> Get() => new() { ["classification"] = new EnumDocumentFieldConverter<SecurityClassification>() };
    }
}
