/*
 * Form factory that adds type-specific fields after the shared ones.
 */
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using Demands.Application.View.DTO.Employees;
using SalazkiUIFormBuilder;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public abstract class DocumentTypeConfigurationControlFactory<TConfig> : BaseDocumentTypeConfigurationControlFactory<TConfig>
    where TConfig : BaseDocumentTypeConfigurationViewDTO
{
    /// <inheritdoc />
    public sealed override List<ControlDTO> GetControls()
    {
        // Base fields are added first, so custom fields always follow name, short name and scope;
        // sealing GetControls keeps that order.
        var builder = GetCustomControls(GetBaseControls());
        return builder.Build();
    }

    protected abstract ControlBuilder<TConfig> GetCustomControls(ControlBuilder<TConfig> builder);
}
