/*
 * Covariant in TConfig, so a DTO for a derived configuration converts to one for its base.
 */
using Demands.Common.Configurations;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public interface IDocumentTypeConfigurationViewDTO<out TConfig>
    where TConfig : IDocumentTypeCustomConfiguration
{
    public Type Type { get; }
}
