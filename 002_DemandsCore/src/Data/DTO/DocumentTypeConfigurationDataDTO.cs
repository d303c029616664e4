/*
 * Stores a configuration as raw JSON text under an Id; the object itself never parses it.
 */
namespace Demands.Core.Data.DTO
{
    public class DocumentTypeConfigurationDataDTO : EntityDataDTO
    {
        public string ValueJson { get; set; }
    }
}
