/*
 * Turns an administrator's edited configuration view into a DocumentTypeConfiguration and records
 * it as a change. Only after that save succeeds does it apply the configuration to the provider's
 * type object. GetDrafts reads the types the provider serves at that moment, so a saved
 * configuration appears in later drafts once Update has run.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO.Command.DocumentTypeConfigurations;
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Demands.Core.Data.API;
using Demands.Core.Data.DTO.Changes;
using Demands.Core.Data.Extensions;
using Demands.Core.Model.DocumentTypeConfigurations;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Types;

namespace Demands.Application.View.CommandHandlers.DocumentTypeConfigurations;

/// <summary>
/// Stores the configuration of a document type (its name, short name, discussion receiver scope)
/// under the type's id and applies it to the type served from then on. Only administrators
/// configure types; their drafts are one a type, filled with its current configuration, with the
/// form's controls.
/// </summary>
public class SaveDocumentTypeConfigurationCommandViewHandler(
    IUserService userService,
    IDocumentTypeProvider documentTypeProvider,
    IEnumerable<IDocumentTypeConfigurationControlFactory> controlFactories)
    : CommandHandler<SaveDocumentTypeConfigurationCommandViewDTO>
{
    /// <summary>
    /// The profile argument is not consulted; the check depends on the current user alone.
    /// </summary>
    public override bool CanExecute(Profile profile) => userService.IsAdmin();

    public override IReadOnlyCollection<SaveDocumentTypeConfigurationCommandViewDTO> GetDrafts(Profile profile)
    {
        if (!CanExecute(profile))
            return [];

        // One draft is built per type the provider returns. No types gives an empty list, and so
        // does a refused CanExecute.
        return documentTypeProvider.GetAllTypes().Select(type =>
        {
            var configuration = new DocumentTypeConfigurationViewDTO
            {
                Id = type.Id,
                Name = type.Name,
                ShortName = type.ShortName,
                DiscussionMessageReceiverScope = type.DiscussionMessageReceiverScope,
            };
            // Single throws when no registered control factory declares
            // DocumentTypeConfigurationViewDTO as its Type, and also when more than one does, so
            // exactly one such factory must be registered.
            return new SaveDocumentTypeConfigurationCommandViewDTO
            {
                ProfileId = profile.Id,
                Configuration = configuration,
                Controls = controlFactories.Single(x => x.Type == configuration.GetType()).GetControls(),
            };
        }).ToList();
    }

    public override async Task<object> ExecuteAsync(SaveDocumentTypeConfigurationCommandViewDTO request, CancellationToken ct)
    {
        var viewDTO = request.Configuration;
        // A null Configuration also fails this check, because the null-conditional yields null.
        // The dereferences below are reached only when both names are non-blank.
        if (string.IsNullOrWhiteSpace(viewDTO?.Name) || string.IsNullOrWhiteSpace(viewDTO.ShortName))
        {
            throw new ValidationException("Не указано название документа");
        }

        // The stored configuration takes its Id from the provider's type, not from the request.
        var type = documentTypeProvider.GetType(viewDTO.Id);
        var configuration = new DocumentTypeConfiguration
        {
            Id = type.Id,
            Name = viewDTO.Name,
            ShortName = viewDTO.ShortName,
            DiscussionMessageReceiverScope = viewDTO.DiscussionMessageReceiverScope,
        };

        // The change is saved before the type is touched, so if SaveChanges throws, the served
        // type keeps its old configuration.
        ChangeStorage.Add(new SaveDocumentTypeConfigurationChange { Configuration = configuration.ToDataDTO() });
        await ChangeStorage.SaveChanges();

        type.ApplyConfiguration(configuration);
        documentTypeProvider.Update(type);
        return viewDTO;
    }
}
