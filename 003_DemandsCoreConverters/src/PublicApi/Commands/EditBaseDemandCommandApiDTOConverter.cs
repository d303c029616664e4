/*
 * Converts editable demand commands to and from their public API form by extending the base
 * converter's AutoMapper setup in both directions. Going out, it turns approvers, implementors,
 * the acquaintance distribution and any delegation into appointment and org-unit ids. Coming in,
 * it rebuilds domain objects from those ids, tags each approver with the purpose of its list,
 * converts custom fields by document type and sanitizes the HTML text. After the members are
 * mapped, SetOrder numbers the inner and outer approvers when the client gave them no order.
 */
using System;
using System.Linq;
using AutoMapper;
using Ganss.Xss;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using Demands.DTO.Command;
using Demands.Services;

namespace Demands.Core.Converters.PublicApi.Commands
{
    public class EditBaseDemandCommandApiDTOConverter<TCommand, TApiDTO> : DocumentCommandApiDTOConverter<TCommand, TApiDTO>
        where TCommand : EditBaseDocumentCommand
        where TApiDTO : EditBaseDemandCommandApiDTO
    {
        /// <summary>
        /// Expression-bodied, so every read calls Service.GetInstance again rather than keeping an
        /// instance in a field.
        /// </summary>
        static IDocumentFieldService DocumentFieldService => Service<IDocumentFieldService>.GetInstance();
        
        static IHtmlSanitizer HtmlSanitizer => Service<IHtmlSanitizer>.GetInstance();

        protected override void ConfigureToDTO(IMappingExpression<TCommand, TApiDTO> config)
        {
            base.ConfigureToDTO(config);

            config.ForMember(x => x.InnerChiefApproverAppointmentId, x => x.MapFrom(c => c.InnerChiefApprover.Appointment.Id));
            config.ForMember(x => x.RatifierAppointmentId, x => x.MapFrom(c => c.Ratifier.Appointment.Id));
            // The document type id is passed along so the field service can convert the custom
            // fields for that type.
            config.ForMember(x => x.CustomFields, x => x.MapFrom(c => DocumentFieldService.ConvertToApiDTO(c.DocumentType.Id, c.CustomFields)));
            // Approvers and receivers go out as their appointments' ids with their order, implementors
            // as their appointments' ids.
            config.ForMember(x => x.InnerEmployeeApprovers, x => x.MapFrom((c, _) => c.InnerEmployeeApprovers.Select(ToApproverApiDTO).ToList()));
            config.ForMember(x => x.OuterApprovers, x => x.MapFrom((c, _) => c.OuterApprovers.Select(ToApproverApiDTO).ToList()));
            config.ForMember(x => x.Receivers, x => x.MapFrom((c, _) => c.Receivers.Select(ToApproverApiDTO).ToList()));
            config.ForMember(x => x.Implementors, x => x.MapFrom((c, _) => c.Implementors.Select(a => a.Appointment.Id).ToList()));
            config.ForMember(x => x.AcquaintanceDistribution, x => x.MapFrom((c, _) => new AcquaintanceDistributionApiDTO
            {
                AppointmentsIds = c.AcquaintanceDistribution.Appointments.Select(a => a.Id).ToList(),
                OrgUnitsIds = c.AcquaintanceDistribution.OrgUnits.Select(o => o.Id).ToList()
            }));
            // A command without a delegation maps to a null DTO member instead of an empty object.
            config.ForMember(x => x.CommandDelegation, x => x.MapFrom((c, _) => c.CommandDelegation == null ? null : new DocumentCommandDelegationApiDTO
            {
                EmpowermentSlotId = c.CommandDelegation.EmpowermentSlotId,
                GranterId = c.CommandDelegation.Granter.Id,
                ReceiverProfileId = c.CommandDelegation.ReceiverProfile.Id,
                GrantTime = c.CommandDelegation.GrantTime
            }));
        }

        protected override void ConfigureFromDTO(IMappingExpression<TApiDTO, TCommand> config)
        {
            base.ConfigureFromDTO(config);

            // Chief approver and ratifier each arrive as one optional appointment id and are built
            // by the methods at the end of the class.
            config.ForMember(x => x.InnerChiefApprover, MapInnerChiefApprover);
            config.ForMember(x => x.Ratifier, MapRatifier);
            // Request, AccessBehavior and SecurityClassification get no value from the API DTO.
            config.ForMember(x => x.Request, x => x.Ignore());
            // Uses the DTO's own DocumentType.Id, so the type must be set on the incoming DTO.
            config.ForMember(x => x.CustomFields, x => x.MapFrom((c,_) => DocumentFieldService.ConvertFromApiDTO(c.DocumentType.Id, c.CustomFields)));
            config.ForMember(x => x.AccessBehavior, x => x.Ignore());
            config.ForMember(x => x.SecurityClassification, x => x.Ignore());
            // Approvers come back with the purpose of their list, ids as new implementors; a
            // delegation is never taken from the API.
            config.ForMember(x => x.InnerEmployeeApprovers, x => x.MapFrom((c, _) => c.InnerEmployeeApprovers.Select(a => ToDocumentApprover(a, ApprovementPurpose.InnerEmployeeApproving)).ToList()));
            config.ForMember(x => x.OuterApprovers, x => x.MapFrom((c, _) => c.OuterApprovers.Select(a => ToDocumentApprover(a, ApprovementPurpose.OuterApproving)).ToList()));
            config.ForMember(x => x.Receivers, x => x.MapFrom((c, _) => c.Receivers.Select(a => ToDocumentApprover(a, ApprovementPurpose.ReceiverApproving)).ToList()));
            config.ForMember(x => x.Implementors, x => x.MapFrom((c, _) => c.Implementors.Select(ToDocumentImplementor).ToList()));
            config.ForMember(x => x.AcquaintanceDistribution, x => x.MapFrom((c, _) => new AcquaintanceDistribution
            {
                Appointments = c.AcquaintanceDistribution.AppointmentsIds.Select(id => Organization.ToAppointment(id)).ToList(),
                OrgUnits = c.AcquaintanceDistribution.OrgUnitsIds.Select(id => Organization.ToOrgUnit(id)).ToList()
            }));
            config.ForMember(x => x.CommandDelegation, x => x.Ignore());
            // The incoming HTML is sanitized before it reaches the command.
            config.ForMember(x => x.Text, x => x.MapFrom((c, _) => HtmlSanitizer.Sanitize(c.Text)));
            
            // AfterMap runs once all members are mapped, so SetOrder sees the finished approver
            // lists.
            config.AfterMap(SetOrder);
        }

        /// <summary>
        /// If every approver in a list has Order 0, numbering follows list position: three such
        /// approvers get 1, 2 and 3. A single non-zero order leaves the whole list as sent, and an
        /// empty list passes All and gets no changes. Receivers are not renumbered.
        /// </summary>
        void SetOrder(TApiDTO dto, TCommand command)
        {
            if (command.InnerEmployeeApprovers.All(x => x.Order == 0))
                command.InnerEmployeeApprovers
                    .WithIndex()
                    .ForEach(pair => pair.Item.Order = pair.Index+1);
            if (command.OuterApprovers.All(x => x.Order == 0))
                command.OuterApprovers
                    .WithIndex()
                    .ForEach(pair => pair.Item.Order = pair.Index+1);
        }
        
        /// <summary>
        /// A null id yields no approver at all. The approver built here gets no Order.
        /// </summary>
        DocumentApprover ToDocumentApprover(Guid? id, string purpose) => 
            id is null ? null : new DocumentApprover
            {
                Appointment = Organization.ToAppointment(id.Value),
                Purpose = purpose
            };
        
        /// <summary>
        /// Keeps the client's order, which SetOrder may later overwrite when a whole list has
        /// zeros.
        /// </summary>
        DocumentApprover ToDocumentApprover(DocumentApproverApiDTO dto, string purpose) =>
            new() { Appointment = Organization.ToAppointment(dto.AppointmentId), Purpose = purpose, Order = dto.Order };

        static DocumentApproverApiDTO ToApproverApiDTO(DocumentApprover approver) =>
            new() { AppointmentId = approver.Appointment.Id, Order = approver.Order };

        /// <summary>
        /// Each implementor gets a new Guid, so mapping the same DTO twice gives different
        /// implementor ids.
        /// </summary>
        DocumentImplementor ToDocumentImplementor(Guid id) =>
            new() { Id = Guid.NewGuid(), Appointment = Organization.ToAppointment(id) };
        
        /// <summary>
        /// The literal "InnerChiefApproving" becomes the approver's purpose.
        /// </summary>
        void MapInnerChiefApprover(IMemberConfigurationExpression<TApiDTO, TCommand, DocumentApprover> x) => 
            x.MapFrom((TApiDTO c, TCommand _) => ToDocumentApprover(c.InnerChiefApproverAppointmentId, "InnerChiefApproving"));

        /// <summary>
        /// The literal "Ratification" becomes the approver's purpose.
        /// </summary>
        void MapRatifier(IMemberConfigurationExpression<TApiDTO, TCommand, DocumentApprover> x) => 
            x.MapFrom((TApiDTO c, TCommand _) => ToDocumentApprover(c.RatifierAppointmentId, "Ratification"));
    }
}
