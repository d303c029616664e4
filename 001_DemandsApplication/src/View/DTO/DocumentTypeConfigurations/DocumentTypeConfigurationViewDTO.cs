/*
 * Non-generic configuration view with only the base fields; Type stays whatever is assigned.
 */
namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public class DocumentTypeConfigurationViewDTO : BaseDocumentTypeConfigurationViewDTO
{
}
