/*
 * Command DTO for saving a document type configuration, carrying the configuration together with a
 * list of form controls that starts empty rather than null.
 */
using Demands.Application.View.DTO.DocumentTypeConfigurations;
using SalazkiUIFormBuilder;
using System.Collections.Generic;

namespace Demands.Application.View.DTO.Command.DocumentTypeConfigurations
{
    public class SaveDocumentTypeConfigurationCommandViewDTO : CommandViewDTO, IConfigurableCommandViewDTO
    {
        public List<ControlDTO> Controls { get; set; } = new();

        public BaseDocumentTypeConfigurationViewDTO Configuration { get; set; }
    }
}
