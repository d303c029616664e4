/*
 * Pairs a Type property with a method that returns form-builder controls.
 */
using SalazkiUIFormBuilder;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public interface IDocumentTypeConfigurationControlFactory
{
    public Type Type { get; }

    List<ControlDTO> GetControls();
}
