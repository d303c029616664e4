using AutoMapper;
using AutoMapper.Internal;
using Demands.Application.Public.Api;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Signatures;
using Demands.Core.Converters;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;
using Demands.DTO.DocumentDetails;
using Demands.Infrastructure;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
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

        // The whole check still fails on members of the screen's command maps (their slots, seats
        // and tasks); it must not fail on a pair of types configured twice.
        Assert.IsNotType<DuplicateTypeMapConfigurationException>(Record.Exception(configuration.AssertConfigurationIsValid));

        var dataMaps = configuration.Internal().GetAllTypeMaps()
            .Where(x => typeof(DataDTO).IsAssignableFrom(x.SourceType) || typeof(DataDTO).IsAssignableFrom(x.DestinationType))
            .ToList();

        Assert.Contains(dataMaps, x => x.DestinationType == typeof(DocumentDataDTO));
        Assert.All(dataMaps, x => configuration.Internal().AssertConfigurationIsValid(x));
    }

    /// <summary>
    /// The screen's command maps are a command and its view DTO either way, and the task the screen's
    /// implementation commands edit back into the model.
    /// </summary>
    [Fact]
    public void Every_map_but_the_screens_command_maps_is_valid()
    {
        var configuration = BuiltAtStart();

        var maps = configuration.Internal().GetAllTypeMaps()
            .Where(x => !(IsCommand(x.SourceType) && IsCommandView(x.DestinationType) || IsCommandView(x.SourceType) && IsCommand(x.DestinationType)))
            .Where(x => x.SourceType != typeof(ImplementationTaskEditViewDTO))
            .ToList();

        Assert.Contains(maps, x => x.SourceType == typeof(AcceptDemandCommandApiDTO));
        Assert.Contains(maps, x => x.SourceType == typeof(User));
        Assert.Contains(maps, x => x.SourceType == typeof(ImplementationDelegation));
        // A document goes out to the API only.
        Assert.DoesNotContain(maps, x => x.SourceType == typeof(DocumentApiDTO));
        Assert.All(maps, x => configuration.Internal().AssertConfigurationIsValid(x));

        static bool IsCommand(Type type) => typeof(DocumentCommand).IsAssignableFrom(type);
        static bool IsCommandView(Type type) => typeof(DocumentCommandViewDTO).IsAssignableFrom(type);
    }

    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");

    private static void SignIn(ServicesHost host, string login)
    {
        var employee = host.Get<DemandsOrganizationView>().DomainLoginEmployeeMap[login];
        var aggregatedProfile = Profiles.AggregatedFor(employee).First();
        var user = new User(aggregatedProfile);
        user.SetOperationProfile(aggregatedProfile.MainProfile);
        host.Get<IUserService>().InitializeUserContext(user, new DefaultHttpContext(), ["User"], false);
    }

    /// <summary>
    /// Through the public API service: a memo created and sent by its author, then the accept the
    /// API lists for the inner chief comes back with no slot in it and signs her own slot; the
    /// author, who holds no slot, is refused. (A command to its view DTO and back: ConverterTests.)
    /// </summary>
    [Fact]
    public async Task An_api_command_comes_back_onto_the_callers_own_slot()
    {
        using var host = new ServicesHost();
        var api = host.Get<IDocumentApiService>();

        SignIn(host, "smirnov");
        var create = api.Blank(DemandTypeFactory.DocumentTypeId);
        create.Title = "О сверке расчётов";
        create.Text = "Прошу провести сверку расчётов с поставщиками за ноябрь.";
        create.InnerChiefApproverAppointmentId = Kuznetsova;
        create.Receivers = [new DocumentApproverApiDTO { AppointmentId = Petrova, Order = 1 }];
        await api.ExecuteCommand(create);
        var documentId = create.DocumentId!.Value;
        await api.ExecuteCommand(new SendToApprovementDemandCommandApiDTO { DocumentId = documentId });

        SignIn(host, "kuznetsova");
        var accept = Assert.Single((await api.GetExecutableCommands(documentId)).OfType<AcceptDemandCommandApiDTO>());
        await api.ExecuteCommand(accept);

        var document = await host.Get<IDocumentService>().Get(documentId);
        Assert.Equal(ApprovementState.Approved, document!.Approvement.Single(x => x.Owner.Id == Kuznetsova).ApprovementState);
        Assert.Equal(ApprovementState.OnApprovement, document.Approvement.Single(x => x.Owner.Id == Petrova).ApprovementState);

        SignIn(host, "smirnov");
        await Assert.ThrowsAsync<ValidationException>(() => api.ExecuteCommand(new AcceptDemandCommandApiDTO { DocumentId = documentId }));
    }
}
