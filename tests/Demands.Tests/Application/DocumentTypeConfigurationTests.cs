/*
 * Checks that saving a document type configuration through the user view service changes what the
 * type provider, the type search and the configuration store return, and that refused saves change
 * nothing. Drafts come from the save command handler for the signed-in profile. Save sends the
 * edited configuration back as a new command that carries that profile's id. The first test reads
 * the results in a new operation scope, so the saved values must outlive the scope that saved
 * them.
 */
using Demands.Application.Public.Api;
using Demands.Application.View;
using Demands.Application.View.CommandHandlers.DocumentTypeConfigurations;
using Demands.Application.View.DTO.Command.DocumentTypeConfigurations;
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.DocumentTypes;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.OrgStructure;
using Demands.Services.Profiles;
using Demands.Services.Types;
using Demands.Services.Types.Factories;
using Demands.Tests.Services;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Demands.Tests.Application;

/// <summary>
/// The document type configuration an administrator saves through UserViewService, as the
/// composition root joins it: stored, and served with the types from the next operation on.
/// </summary>
[Collection("Service locator")]
public class DocumentTypeConfigurationTests : IDisposable
{
    /// <summary>
    /// A fresh host for each test instance, so stored configurations and signed-in users never
    /// carry over between tests; Dispose releases it.
    /// </summary>
    private readonly ServicesHost _host = new();

    public void Dispose() => _host.Dispose();

    private User SignIn(string login, string role = "User") => _host.SignIn(login, roles: [role]);

    /// <summary>
    /// Drafts are built for the main profile of the user's aggregated profile; the second test
    /// shows that a plain user gets none.
    /// </summary>
    private IReadOnlyCollection<SaveDocumentTypeConfigurationCommandViewDTO> Drafts(User user) =>
        _host.Get<SaveDocumentTypeConfigurationCommandViewHandler>().GetDrafts(user.AggregatedProfile.MainProfile);

    /// <summary>
    /// The configuration is wrapped in a new command stamped with the caller's profile id, so the
    /// same DTO can be sent by different users.
    /// </summary>
    private Task<object> Save(BaseDocumentTypeConfigurationViewDTO configuration, User user) =>
        _host.Get<UserViewService>().ExecuteCommand(new SaveDocumentTypeConfigurationCommandViewDTO { Configuration = configuration, ProfileId = user.ProfileId }, CancellationToken.None);

    [Fact]
    public async Task An_administrator_renames_the_demand_type_and_the_next_operation_serves_the_new_name()
    {
        var admin = SignIn("ivanov", "Admin");
        // The draft starts from the type as the provider serves it now, which the name assertion
        // below checks.
        var draft = Drafts(admin).Single(x => x.Configuration.Id == DemandTypeFactory.DocumentTypeId);
        Assert.Equal(_host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId).Name, draft.Configuration.Name);
        // Only these three fields are offered for editing, in this order.
        Assert.Equal(["configuration.name", "configuration.shortName", "configuration.discussionMessageReceiverScope"], draft.Controls.Select(x => x.Field));

        draft.Configuration.Name = "Служебная записка руководителю";
        draft.Configuration.ShortName = "СЗР";
        draft.Configuration.DiscussionMessageReceiverScope = DiscussionMessageReceiverScope.EmployeeAndMyself;
        await Save(draft.Configuration, admin);

        // A new operation scope: the provider resolved from it must already serve the saved
        // values.
        using var next = _host.BeginOperation();
        var type = next.ServiceProvider.GetRequiredService<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId);
        // A provider built directly from the scope's services, not taken from the container, also
        // sees the new names, so the change is not held only by a registered instance.
        var loaded = ActivatorUtilities.CreateInstance<DocumentTypeProvider>(next.ServiceProvider).GetType(DemandTypeFactory.DocumentTypeId);
        Assert.Equal(("Служебная записка руководителю", "СЗР", DiscussionMessageReceiverScope.EmployeeAndMyself), (type.Name, type.ShortName, type.DiscussionMessageReceiverScope));
        Assert.Equal(("Служебная записка руководителю", "СЗР"), (loaded.Name, loaded.ShortName));
        // Searching by a word of the new name finds exactly this type.
        Assert.Equal([DemandTypeFactory.DocumentTypeId], next.ServiceProvider.GetRequiredService<IDocumentTypeApiService>().Search("руководителю").Select(x => x.Id));
        // One save stores exactly one configuration record.
        Assert.Single(await next.ServiceProvider.GetRequiredService<IDocumentTypeConfigurationDataService>().GetAllAsync());
    }

    [Fact]
    public async Task A_configuration_is_refused_to_a_non_administrator_without_a_name_or_for_an_unknown_type()
    {
        var user = SignIn("petrova");
        var name = _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId).Name;
        var renamed = new DocumentTypeConfigurationViewDTO { Id = DemandTypeFactory.DocumentTypeId, Name = "Записка", ShortName = "З" };

        // A non-admin gets no drafts, and a direct save by that user is still refused below.
        Assert.Empty(Drafts(user));
        await Assert.ThrowsAsync<ValidationException>(() => Save(renamed, user));
        var admin = SignIn("ivanov", "Admin");
        // A whitespace-only name is refused like a missing one.
        await Assert.ThrowsAsync<ValidationException>(() => Save(new DocumentTypeConfigurationViewDTO { Id = DemandTypeFactory.DocumentTypeId, Name = " ", ShortName = "З" }, admin));
        // An id that belongs to no type fails with not-found rather than with validation.
        await Assert.ThrowsAsync<EntityNotFoundException>(() => Save(new DocumentTypeConfigurationViewDTO { Id = Guid.NewGuid(), Name = "Записка", ShortName = "З" }, admin));

        // After all three refusals the provider still serves the old name and nothing was stored.
        Assert.Equal(name, _host.Get<IDocumentTypeProvider>().GetType(DemandTypeFactory.DocumentTypeId).Name);
        Assert.Empty(await _host.Get<IDocumentTypeConfigurationDataService>().GetAllAsync());
    }
}
