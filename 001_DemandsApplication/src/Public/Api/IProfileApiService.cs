/*
 * Lists profiles and creates four kinds for an employee and an appointment: substitute, personal,
 * assistant and successor.
 */
using System;
using System.Collections.Generic;
using Demands.DTO.Employee;

namespace Demands.Application.Public.Api
{
    public interface IProfileApiService
    {
        List<ProfileApiDTO> GetProfiles();
        ProfileApiDTO CreateSubstitute(Guid employeeId, Guid appointmentId);

        ProfileApiDTO CreatePersonal(Guid employeeId, Guid appointmentId);

        ProfileApiDTO CreateAssistant(Guid employeeId, Guid appointmentId);

        ProfileApiDTO CreateSuccessor(Guid employeeId, Guid appointmentId);
    }
}
