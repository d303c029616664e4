using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Application.Api;
using Demands.Core.Model.Profiles;
using Demands.DTO.Employee;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Application.Public.Api
{
    /// <summary>
    /// The current user's profiles, and profiles of each kind built for an employee on an
    /// appointment of the org structure (a profile's id follows from its kind, employee and
    /// appointment, so the same arguments always give the same profile).
    /// </summary>
    public class ProfileApiService(IEmployeeService employeeService, IAppointmentService appointmentService) : BaseService, IProfileApiService
    {
        public List<ProfileApiDTO> GetProfiles()
        {
            return Profiles.For(User).Select(x => x.ToApiDTO()).ToList();
        }

        public ProfileApiDTO CreateSubstitute(Guid employeeId, Guid appointmentId) =>
            Create(employeeId, appointmentId, Profile.CreateSubstitute);

        public ProfileApiDTO CreatePersonal(Guid employeeId, Guid appointmentId) =>
            Create(employeeId, appointmentId, Profile.CreatePersonal);

        public ProfileApiDTO CreateAssistant(Guid employeeId, Guid appointmentId) =>
            Create(employeeId, appointmentId, Profile.CreateAssistant);

        public ProfileApiDTO CreateSuccessor(Guid employeeId, Guid appointmentId) =>
            Create(employeeId, appointmentId, Profile.CreateSuccessor);

        private ProfileApiDTO Create(Guid employeeId, Guid appointmentId, Func<Core.Model.Organization.Employee, Core.Model.Organization.Appointment, Profile> create)
        {
            var employee = employeeService.GetEmployee(employeeId) ?? throw new EntityNotFoundException($"Сотрудник {employeeId} не найден");
            var appointment = appointmentService.Get(appointmentId) ?? throw new EntityNotFoundException($"Назначение {appointmentId} не найдено");
            return create(employee, appointment).ToApiDTO();
        }
    }
}
