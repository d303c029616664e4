/*
 * Carries the data for SetOneselfControllerDocumentCommand: an implementation slot, an
 * implementation task and the new control seat. It has no constructor, so all three properties are
 * null until assigned.
 */
using System.Security.Authentication;
using System.Security.Principal;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Data.DTO.Signatures;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetOneselfControllerDocumentCommandDataDTO : DocumentCommandDataDTO<SetOneselfControllerDocumentCommand>
    {
        #region " Properties "

        public ImplementationSlotDataDTO Slot { get; set; }

        public ImplementationTaskDataDTO Task { get; set; }

        public ImplementationControlSeatDataDTO NewSeat { get; set; }
        #endregion
    }
}
