/*
 * Assigns controllers for a task and a seat, both identified by Guid. The constructor creates the
 * controller list empty.
 */
using System;
using System.Collections.Generic;
using Demands.Application.View.DTO.Employees;
using Demands.Core.Model.Commands.Documents;

namespace Demands.Application.View.DTO.Command.Documents
{
    public class SetControllersDocumentCommandViewDTO : DocumentCommandViewDTO<SetControllersDocumentCommand>
    {
        public SetControllersDocumentCommandViewDTO()
        {
            Controllers = new List<ControllerViewDTO>();
        }

        public Guid TaskId { get; set; }

        public Guid SeatId { get; set; }

        public List<ControllerViewDTO> Controllers { get; set; }

        /// <summary>
        /// Each controller entry derives from ViewDTO and holds a single appointment.
        /// </summary>
        public class ControllerViewDTO : ViewDTO
        {
            public AppointmentViewDTO Appointment { get; set; }
        }
    }
}
