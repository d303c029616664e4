using AutoMapper;
using Demands.Application.View.DTO.Command.Users;
using Demands.Application.View.DTO.Employees;
using Demands.Application.View.DTO.Queries;
using Demands.Application.View.DTO.Queries.OrgGroups;
using Demands.Application.View.DTO.Queries.Users;
using Demands.Application.View.DTO.User;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;
using Profile = Demands.Core.Model.Profiles.Profile;

namespace Demands.Core.Converters.View.Users
{
    /// <summary>
    /// The signed-in user: the real employee, every aggregated profile of that employee, and the
    /// queries and commands of the user's screen addressed to the profile the user acts with.
    /// </summary>
    public class UserViewDTOConverter : AutomapperViewDTOConverter<User, UserViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<User, UserViewDTO> config)
        {
            config.ForMember(x => x.Employee, x => x.MapFrom(c => c.RealEmployee));
            config.ForMember(x => x.AggregatedProfiles, x => x.MapFrom((c, _) => Profiles.AggregatedFor(c)));
            config.ForMember(x => x.ShowOrganization, x => x.MapFrom((c, _) => Organization.ShouldShowOrganization));
            config.ForMember(x => x.GetSettingsQuery, x => x.MapFrom(c => new GetSettingsQueryViewDTO { ProfileId = c.ProfileId }));
            config.ForMember(x => x.GetHistoryQuery, x => x.MapFrom(c => new GetProfileHistoryQueryViewDTO { ProfileId = c.ProfileId }));
            config.ForMember(x => x.MarkHistoryAsReadCommand, x => x.MapFrom(c => new MarkProfileHistoryAsReadCommandViewDTO { ProfileId = c.ProfileId }));
            config.ForMember(x => x.GetOrgGroupRequestsQuery, x => x.MapFrom(c => new GetOrgGroupRequestsQueryViewDTO { ProfileId = c.ProfileId }));
            config.ForMember(x => x.ProductModeBadge, x => x.Ignore());
            config.ForMember(x => x.AppLinks, x => x.Ignore());
            // The screen's switches are the host's to give; the model has none, so the DTO's
            // defaults stand (settings shown, no declension fields, no logout button).
            config.ForMember(x => x.ShowDeclension, x => x.Ignore());
            config.ForMember(x => x.ShowLogoutButton, x => x.Ignore());
            config.ForMember(x => x.ShowUserSettings, x => x.Ignore());
        }
    }

    /// <summary>
    /// An aggregated profile by its main profile's kind and appointment, with the profiles in it;
    /// its sections are added by the user view service.
    /// </summary>
    public class AggregatedProfileViewDTOConverter : AutomapperViewDTOConverter<AggregatedProfile, AggregatedProfileViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<AggregatedProfile, AggregatedProfileViewDTO> config)
        {
            config.ForMember(x => x.Type, x => x.MapFrom(c => c.MainProfile.Type));
            config.ForMember(x => x.Appointment, x => x.MapFrom(c => c.MainProfile.Appointment));
            config.ForMember(x => x.Sections, x => x.Ignore());
            // The landing section is set by the user view service with the sections; every
            // aggregated profile of the user may be chosen (the DTO's default).
            config.ForMember(x => x.LandingSectionId, x => x.Ignore());
            config.ForMember(x => x.IsAvailable, x => x.Ignore());
        }
    }

    public class ProfileDetailsViewDTOConverter : AutomapperViewDTOConverter<Profile, ProfileDetailsViewDTO>
    {
        protected override bool OnlyConvertToDTO => true;

        protected override void ConfigureToDTO(IMappingExpression<Profile, ProfileDetailsViewDTO> config)
        {
            config.ForMember(x => x.Profile, x => x.MapFrom(c => c));
            config.ForMember(x => x.Restrictions, x => x.Ignore());
        }
    }
}
