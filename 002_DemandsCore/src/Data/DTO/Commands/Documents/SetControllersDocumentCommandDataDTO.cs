/*
 * Carries the data for SetControllersDocumentCommand: an implementation control seat, the
 * controllers to set, and the seats removed and created.
 */
using Demands.Common;
using System.Security.Principal;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;
using System;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetControllersDocumentCommandDataDTO : DocumentCommandDataDTO<SetControllersDocumentCommand>
    {
        #region " Properties "

        public ImplementationControlSeatDataDTO Seat { get; set; }
        public List<ControllerDataDTO> Controllers { get; set; }
        public List<ImplementationControlSeatDataDTO> RemovedSeats { get; set; }
        public List<ImplementationControlSeatDataDTO> NewSeats { get; set; }

        /// <summary>
        /// Wraps a single appointment id. An unset id reads as Guid.Empty because the property is a
        /// non-nullable Guid.
        /// </summary>
        public class ControllerDataDTO
        {
            public Guid ControllerAppointmentId { get; set; }
        }
        #endregion

        public SetControllersDocumentCommandDataDTO() : base()
        {
            // The three lists start empty, but Seat is not set here and stays null until assigned.
            RemovedSeats = new List<ImplementationControlSeatDataDTO>();
            NewSeats = new List<ImplementationControlSeatDataDTO>();
            Controllers = new List<ControllerDataDTO>();
        }
    }
}
