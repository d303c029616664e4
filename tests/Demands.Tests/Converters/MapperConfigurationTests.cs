using AutoMapper;
using AutoMapper.Internal;
using Demands.Application.Public.Api;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Converters;
using Demands.Core.Data.DTO;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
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

    /// <summary>
    /// The stored forms, the screen's commands either way, the API's forms and the users are all in
    /// it, no pair of types twice; a document goes out to the API only.
    /// </summary>
    [Fact]
    public void Every_map_is_valid()
    {
        var configuration = BuiltAtStart();
        var maps = configuration.Internal().GetAllTypeMaps();

        Assert.Contains(maps, x => x.DestinationType == typeof(DocumentDataDTO));
        Assert.Contains(maps, x => x.SourceType == typeof(AcceptDocumentCommandViewDTO) && x.DestinationType == typeof(AcceptDocumentCommand));
        Assert.Contains(maps, x => x.SourceType == typeof(AcceptDemandCommandApiDTO));
        Assert.Contains(maps, x => x.SourceType == typeof(User));
        Assert.DoesNotContain(maps, x => x.SourceType == typeof(DocumentApiDTO));
        configuration.AssertConfigurationIsValid();
    }

    private static readonly Guid Petrova = new("40000000-0000-0000-0000-000000000002");
    private static readonly Guid Kuznetsova = new("40000000-0000-0000-0000-000000000004");
    private static readonly Guid Sidorov = new("40000000-0000-0000-0000-000000000003");

    private static void SignIn(ServicesHost host, string login) => host.SignIn(login);

    /// <summary>
    /// Through the public API service: a memo created and sent by its author, then the accept the
    /// API lists for the inner chief comes back with no slot in it and signs her own slot; the
    /// author, who holds no slot, is refused; the receiver, once she accepts, sets Сидоров responsible
    /// by his appointment id. (A command to its view DTO and back: ConverterTests.)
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

        SignIn(host, "petrova");
        await api.ExecuteCommand(Assert.Single((await api.GetExecutableCommands(documentId)).OfType<AcceptDemandCommandApiDTO>()));
        await api.ExecuteCommand(new SetResponsiblesDemandCommandApiDTO { DocumentId = documentId, Responsibles = [new() { AppointmentId = Sidorov, Deadline = new DateTime(2027, 1, 15) }] });
        document = await host.Get<IDocumentService>().Get(documentId);
        Assert.Equal("Сидоров", document!.Implementation.Single().Delegations.Single().Signer.Employee?.LastName);
    }
}
