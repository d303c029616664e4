/*
 * Builds the form controls for editing a document type configuration of type TConfig.
 * GetBaseControls starts a builder rooted at the save command's Configuration and adds the name,
 * short name and discussion receiver scope fields. GetControls builds that list as it is, while
 * subclasses can take the unbuilt builder and append more fields before building.
 */
using Demands.Application.View.DTO.Command.DocumentTypeConfigurations;
using Demands.Core.Model.DocumentTypes;
using SalazkiUIFormBuilder;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public abstract class BaseDocumentTypeConfigurationControlFactory<TConfig> :
    IDocumentTypeConfigurationControlFactory where TConfig : BaseDocumentTypeConfigurationViewDTO
{
    /// <inheritdoc />
    public Type Type => typeof(TConfig);

    /// <inheritdoc />
    public virtual List<ControlDTO> GetControls()
    {
        // Yields only the base fields unless a subclass overrides this method.
        return GetBaseControls().Build();
    }

    protected ControlBuilder<TConfig> GetBaseControls()
    {
        // The root lambda casts the command's Configuration to TConfig, so the command must carry
        // a configuration of that type or a subtype; the dropdown lists one item per
        // DiscussionMessageReceiverScope value from EnumValueViewDTO.GetAll.
        return ControlFactory.Build<TConfig>()
            .UseRoot<SaveDocumentTypeConfigurationCommandViewDTO>(x => (TConfig)x.Configuration)
            .AddTextField(x => x.Name, new TextFieldControlDTO
            {
                Label = "Название документа",
                Placeholder = "Название документа",
                Required = true,
            })
            .AddTextField(x => x.ShortName, new TextFieldControlDTO
            {
                Label = "Краткое название",
                Placeholder = "Краткое название",
                Required = true,
                Message = new FieldControlMessage
                {
                    Text = "Будет отображаться в списке документов",
                },
            })
            .AddDropdown(x => x.DiscussionMessageReceiverScope, new DropdownControlDTO()
            {
                Label = "Кому можно отправлять сообщения в обсуждениях",
                Placeholder = "Тип доступа",
                Required = true,
                Items = EnumValueViewDTO.GetAll<DiscussionMessageReceiverScope>()
                    .ToList()
                    .Select(x => new DropdownItemDTO()
                    {
                        Name = x.Name,
                        Value = x.Value,
                    })
                    .ToList(),
            });
    }
}
