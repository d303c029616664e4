/*
 * Maps send-to-acquaintance commands to view DTOs and back. Toward the DTO it ignores nested
 * commands and offers configured comment suggestions only to top managers. Back toward the command
 * it merges the chosen appointments with those derived from the chosen org units, keeping only
 * active holders whose employees are registered.
 */
using AutoMapper;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using Demands.Services;
using Demands.Services.Extensions;
using System.Linq.Expressions;

namespace Demands.Core.Converters.View.Commands;

public class
    SendToAcquaintanceDocumentCommandViewDTOConverter : DocumentCommandViewDTOConverter<
    SendToAcquaintanceDocumentCommand, SendToAcquaintanceDocumentCommandViewDTO>
{
    private DemandsConfiguration Config => Service<DemandsConfiguration>.GetInstance();
    private IAppointmentService AppointmentService => Service<IAppointmentService>.GetInstance();
    private IOrgUnitService OrgUnitService => Service<IOrgUnitService>.GetInstance();
    private IEmployeeService EmployeeService => Service<IEmployeeService>.GetInstance();

    protected override void ConfigureToDTO(
        IMappingExpression<SendToAcquaintanceDocumentCommand, SendToAcquaintanceDocumentCommandViewDTO> config)
    {
        base.ConfigureToDTO(config);
        config.ForMember(x => x.SetOneselfImplementorCommand, x => x.Ignore());
        config.ForMember(x => x.SetResponsiblesCommand, x => x.Ignore());
        config.ForMember(x => x.ImplementCommand, x => x.Ignore());
        config.ForMember(x => x.SuggestedComments,
            x => x.MapFrom(GetSuggestedComments));
        // Org units are not mapped out; on the way back they are folded into
        // AcquaintanceAppointments instead.
        config.ForMember(x => x.AcquaintanceOrgUnits, x => x.Ignore());
    }

    private List<string> GetSuggestedComments(SendToAcquaintanceDocumentCommand command, SendToAcquaintanceDocumentCommandViewDTO dto)
    {
        // Without a profile, or for a holder who is not a top manager, no suggestions are offered;
        // otherwise the result is a fresh copy of the configured list.
        if (command.Profile is null)
            return new List<string>();

        if (!command.Profile.Appointment.IsTopManager())
            return new List<string>();

        return [.. Config.AcquaintanceSuggestedComments];
    }

    protected override void ConfigureFromDTO(
        IMappingExpression<SendToAcquaintanceDocumentCommandViewDTO, SendToAcquaintanceDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        config.ForMember(x => x.StartedAcquaintanceSlots, x => x.Ignore());
        config.ForMember(x => x.AcquaintanceAppointments,
            x => x.MapFrom(GetAcquaintanceAppointments));
    }

    private List<Appointment> GetAcquaintanceAppointments(SendToAcquaintanceDocumentCommandViewDTO dto, SendToAcquaintanceDocumentCommand command)
    {
        // The set merges appointments picked directly with those reached through org units, using
        // Appointment's equality to drop repeats.
        var appointments = dto.AcquaintanceAppointments.Select(x => Organization.ToAppointment(x.Id)).ToHashSet();
        // With the flag on, every main appointment in each unit is taken; with it off, only each
        // unit's boss is taken and units without a boss are skipped. For example, two units with
        // one lacking a boss and the flag off yield at most one added appointment, kept only if it
        // is active and its employee is registered.
        var orgUnits = dto.AcquaintanceOrgUnits ?? [];
        (Config.EnableOrgUnitWideAcquaintance
                ? orgUnits.SelectMany(x => AppointmentService.GetByOrgUnit(x.Id)).Where(c => c.IsMain)
                : orgUnits.Select(x => OrgUnitService.Get(x.Id)).Where(x => x.HasBoss).Select(x => x.BossAppointment))
            .Where(x => x.IsActive)
            .Where(x => EmployeeService.IsRegistered(x.Employee))
            .ForEach(x => appointments.Add(x));
        return [.. appointments];
    }
}
