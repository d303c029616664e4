/*
 * Form factory for plain configurations: only the base fields, nothing added.
 */
namespace Demands.Application.View.DTO.DocumentTypeConfigurations;

public class DocumentTypeConfigurationControlFactory : BaseDocumentTypeConfigurationControlFactory<DocumentTypeConfigurationViewDTO>
{
}
