/*
 * Marks a command view DTO as carrying a settable list of form-builder controls.
 */
using SalazkiUIFormBuilder;

namespace Demands.Application.View.DTO.Command.DocumentTypeConfigurations;

public interface IConfigurableCommandViewDTO
{
    List<ControlDTO> Controls { get; set; }
}
