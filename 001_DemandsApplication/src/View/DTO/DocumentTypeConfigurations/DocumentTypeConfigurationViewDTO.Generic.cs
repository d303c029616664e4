/*
 * Configuration view whose Type reports its custom configuration type TConfig.
 */
using Demands.Common.Configurations;
using Demands.Core.Model.DocumentTypes;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public abstract class DocumentTypeConfigurationViewDTO<TConfig> : BaseDocumentTypeConfigurationViewDTO,
    IDocumentTypeConfigurationViewDTO<TConfig>
    where TConfig : IDocumentTypeCustomConfiguration
{
    /// <inheritdoc />
    public sealed override Type Type
    {
        // The getter ignores any stored value and always returns typeof(TConfig); the setter only
        // writes the base storage.
        get => typeof(TConfig);
        set => base.Type = value;
    }
}
