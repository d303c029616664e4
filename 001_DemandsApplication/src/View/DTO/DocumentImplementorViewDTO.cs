/*
 * Names one implementor of a document by id, appointment and purpose text.
 */
using System;
using Demands.Application.View.DTO.Employees;

namespace Demands.Application.View.DTO
{
    public class DocumentImplementorViewDTO : ViewDTO
    {
        public Guid Id { get; set; }

        public AppointmentViewDTO Appointment { get; set; }

        public string Purpose { get; set; }
    }
}
