/*
 * Carries one DeclensionCorrectionDataDTO to save. The init-only setter fixes it once object
 * initialization ends.
 */
using Demands.Common;
using System.Security.Principal;

namespace Demands.Core.Data.DTO.Changes
{
    public class SaveDeclensionCorrectionChange : IChange
    {
        #region " Properties "
        public DeclensionCorrectionDataDTO DeclensionCorrection { get; init; }
        #endregion
    }
}
