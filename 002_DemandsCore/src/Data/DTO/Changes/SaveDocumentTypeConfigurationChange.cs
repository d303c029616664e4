/*
 * Carries one DocumentTypeConfigurationDataDTO to save; the class has no logic of its own.
 */
using System.Security.Principal;

namespace Demands.Core.Data.DTO.Changes
{
    public class SaveDocumentTypeConfigurationChange : IChange
    {
        #region " Properties "
        public DocumentTypeConfigurationDataDTO Configuration { get; set; }
        #endregion
    }
}
