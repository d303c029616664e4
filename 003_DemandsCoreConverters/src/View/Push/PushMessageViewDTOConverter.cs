/*
 * Maps notification jobs to push message view DTOs through AutoMapper, in the job-to-DTO direction
 * only. Receiver identifiers and login come from the job's receiver profile and its real employee,
 * and the job type is copied as text. Each concrete subclass supplies the URL, which is only
 * requested for jobs flagged for external delivery.
 */
using AutoMapper;
using Demands.Application.View.DTO.Push;
using Demands.Services.Jobs.Push;

namespace Demands.Core.Converters.View.Push
{
    public abstract class
        PushMessageViewDTOConverter<TJob, TMessageViewDTO> : AutomapperViewDTOConverter<TJob, TMessageViewDTO>
        where TJob : NotificationJob
        where TMessageViewDTO : PushMessageViewDTO
    {
        /// <summary>
        /// Called from the URL mapping with the source job and the destination DTO, only when the
        /// job has NotifyViaExternalServices set.
        /// </summary>
        protected abstract string GetUrl(TJob job, TMessageViewDTO dto);

        protected static DemandsConfiguration DemandsConfig => Service<DemandsConfiguration>.GetInstance();

        /// <summary>
        /// No reverse map from DTO back to job is configured.
        /// </summary>
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<TJob, TMessageViewDTO> config)
        {
            // Base configuration runs first, and the member rules below are added after it.
            base.ConfigureToDTO(config);

            config.ForMember(x => x.ReceiverId, x => x.MapFrom((m, _) => m.ReceiverProfile.RealEmployee.Id))
                  .ForMember(x => x.ReceiverProfileId, x => x.MapFrom((m, _) => m.ReceiverProfile.Id))
                  .ForMember(x => x.ReceiverOrgUnitId, x => x.MapFrom((m, _) => m.ReceiverProfile.RealEmployee.MainAppointment.OrgUnit.Id))
                  .ForMember(x => x.ReceiverDomainId, x => x.MapFrom((m, _) => m.ReceiverProfile.RealEmployee.DomainId))
                  .ForMember(x => x.ReceiverLogin, x => x.MapFrom((m, _) => m.ReceiverProfile.RealEmployee.DomainLogin))
                  .ForMember(x => x.Type, x => x.MapFrom((m, _) => m.Type.ToString()))
                  .ForMember(x => x.Url,
                             x => x.MapFrom((j, m) =>
                                            {
                                                // Jobs not sent through external services get a null
                                                // URL, and GetUrl is skipped for them.
                                                if (!j.NotifyViaExternalServices)
                                                    return null;

                                                return GetUrl(j, m);
                                            }));
        }
    }
}
