/*
 * Sets up AutoMapper conversions between the set-responsibles document command and its data DTO,
 * including each responsible entry inside it. Responsibles are written out as nullable
 * appointment, org unit and org group ids and rebuilt from those ids through ToAppointment,
 * ToOrgUnit and ToOrgGroup. After that, a per-responsible after-map may move the assignment from
 * the appointment to its operation org unit. When the whole command is read back, a second
 * after-map makes the command's granter delegation and the slot's delegation list refer to the
 * same objects. Logging in both after-maps goes through a logger taken from the Service locator.
 */
using AutoMapper;
using Demands.Core.Data.DTO.Commands.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Microsoft.Extensions.Logging;
using static Demands.Core.Data.DTO.Commands.Documents.SetResponsiblesDocumentCommandDataDTO;
using static Demands.Core.Model.Commands.Documents.SetResponsiblesDocumentCommand;

namespace Demands.Core.Converters.Data.Commands.Documents;

public class SetResponsiblesDocumentCommandDataDTOConverter : DocumentCommandDataDTOConverter<SetResponsiblesDocumentCommand, SetResponsiblesDocumentCommandDataDTO>
{
    #region Private

    /// <summary>
    /// Expression-bodied, so the logger is fetched from the Service locator on each access rather
    /// than held in a field.
    /// </summary>
    private static ILogger<SetResponsiblesDocumentCommandDataDTOConverter> Logger => Service<ILogger<SetResponsiblesDocumentCommandDataDTOConverter>>.GetInstance();

    #endregion

    #region Configure
    public override void Configure(MapperConfigurationExpression config)
    {
        base.Configure(config);

        // Going out, null-conditional access turns a missing appointment, org unit or org group
        // into a null id instead of an exception, and AllowAssignOneself is left unset. ReverseMap
        // builds the opposite map, where the ids become objects again and AllowAssignOneself
        // decides the after-map.
        config.CreateMap<Responsible, ResponsibleDataDTO>()
            .ForMember(x => x.ResponsibleAppointmentId,
                x => x.MapFrom((r, _) => r.Appointment?.Id))
            .ForMember(x => x.ResponsibleOrgUnitId,
                x => x.MapFrom((r, _) => r.OrgUnit?.Id))
            .ForMember(x => x.ResponsibleOrgGroupId,
                x => x.MapFrom((r, _) => r.OrgGroup?.Id))
            .ForMember(x => x.AllowAssignOneself, x => x.Ignore())
            .ReverseMap()
            .ForMember(x => x.Appointment,
                x => x.MapFrom((r, _) => r.ResponsibleAppointmentId.ToAppointment()))
            .ForMember(x => x.OrgUnit,
                x => x.MapFrom((r, _) => r.ResponsibleOrgUnitId.ToOrgUnit()))
            .ForMember(x => x.OrgGroup,
                x => x.MapFrom((r, _) => r.ResponsibleOrgGroupId.ToOrgGroup()))
            .AfterMap(AfterConvertFrom);
    }

    protected override void ConfigureFromDTO(IMappingExpression<SetResponsiblesDocumentCommandDataDTO, SetResponsiblesDocumentCommand> config)
    {
        base.ConfigureFromDTO(config);
        
        // IsAutoDelegation is not filled from the DTO by this map.
        config.ForMember(x => x.IsAutoDelegation, x => x.Ignore());
        
        // AfterMap runs once all members, including Slot and GranterDelegation, are mapped, so the
        // fix-up can see both.
        config.AfterMap(AfterConvertFrom);
    }

    #endregion
    #region AfterConvert
    private void AfterConvertFrom(SetResponsiblesDocumentCommandDataDTO dataDTO, SetResponsiblesDocumentCommand entity)
    {
        if (entity.GranterDelegation != null)
        {
            //Логика починки этих самых делегирований
            var existingDelegation = entity.Slot.Delegations.SingleOrDefault(x => x.Id == entity.GranterDelegation.Id);
            // A slot delegation with the same id replaces the separately mapped instance, so the
            // command and its slot share one object. SingleOrDefault throws if the slot holds two
            // delegations with that id.
            if (existingDelegation != null)
            {
                entity.GranterDelegation = existingDelegation;
            }
            else
            {
                using var slotId = Logger.BeginScope("ImplementationSlotId", entity.Slot.Id);
                using var granterdelegationId = Logger.BeginScope("GranterDelegationId", entity.GranterDelegation.Id);
                Logger.LogWarning("Found granter delegation that is not in slot");

                // The granter is added to the slot before the repointing so the slot list contains
                // the instance the delegations will point to.
                entity.Slot.Delegations.Add(entity.GranterDelegation);
                
                // Example: the DTO slot has D1 and D2 with GranterDelegationId G, and G was
                // missing. The model D1 and D2 are found by id and repointed to the command's G.
                // DTO entries that have no model counterpart are dropped by the null filter.
                var changedItems = dataDTO.Slot.Delegations
                    .Where(x => x.GranterDelegationId == entity.GranterDelegation.Id)
                    .Select(x => entity.Slot.Delegations.SingleOrDefault(d => d.Id == x.Id))
                    .Where(x => x != null)
                    .ToList();

                changedItems
                    .ForEach(x => x.GranterDelegation = entity.GranterDelegation);

                if (changedItems.Any())
                {
                    Logger.LogWarning("Fixed granter delegations in delegations with ids {DelegationIds}", changedItems.Select(x => x.Id.ToString()).ToCommaSeparatedString());
                }
            }
        }
    }

    //Если назначил одобрен на группу в которую он сам входит, то автоматом ставить ответственных на должность, не на носителя
    private void AfterConvertFrom(ResponsibleDataDTO dto, Responsible responsible)
    {
        // Applies only when the DTO names no org unit and AllowAssignOneself is set. Appointment
        // is read without a null check, so in this case the DTO must carry an appointment id.
        if (dto.ResponsibleOrgUnitId == null && dto.AllowAssignOneself)
        {
            responsible.OrgUnit = responsible.Appointment.OperationOrgUnit;
            responsible.Appointment = null;
        }
    }

    #endregion
}
