/*
 * Builds autocomplete items from domain objects such as work schedules, org units, org groups,
 * appointments, employees, contractors and discussion receivers. Each conversion fills a title and
 * subtitle, and the person-based ones also fill an avatar URL. User, post-name and avatar data
 * come from services fetched through Core.Service. The ToEntityAutocompleteItem overloads wrap the
 * same objects as Entity-typed items, so that different kinds can share one list.
 */
using System;
using Demands.Core.Model.Discussion;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Services.Extensions;

using Demands.Services.PostNames;
using Demands.Services;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Contractors;
using Demands.Core.Model;

namespace Demands.Application.Autocompletes
{
    public static class AutocompleteItemExtensions
    {
        /// <summary>
        /// Each of these properties calls GetInstance again on every read instead of keeping a
        /// reference.
        /// </summary>
        static User User => UserService.User;
        static IUserService UserService => Core.Service<IUserService>.GetInstance();
        static IPostNameService PostNameService => Core.Service<IPostNameService>.GetInstance();

        public static AutocompleteItem<WorkSchedule> ToAutocompleteItem(this WorkSchedule self)
        {
            // Title is the work interval alone when Description is null or empty, otherwise the
            // interval with the description in parentheses; interval text X and description
            // "night" give "X (night)".
            return new(self)
            {
                Title = self.Description.IsNullOrEmpty() ? self.ToWorkIntervalString() : self.ToWorkIntervalString() + " (" + self.Description + ")",
                Subtitle = self.ToBreakIntervalString()
            };
        }

        public static AutocompleteItem<OrgUnit> ToAutocompleteItem(this OrgUnit self)
        {
            return new(self)
            {
                Title = self.DisplayName,
                Subtitle = self.GetBossName()
            };
        }

        public static AutocompleteItem<Entity> ToEntityAutocompleteItem(this OrgUnit self)
        {
            return new(self)
            {
                Title = self.DisplayName,
                Subtitle = self.GetBossName()
            };
        }

        public static AutocompleteItem<Entity> ToEntityAutocompleteItem(this OrgGroup self)
        {
            return new(self)
            {
                Title = self.Name,
                Subtitle = self.Description
            };
        }

        public static AutocompleteItem<Appointment> ToAutocompleteItem(this Appointment self)
        {
            // The subtitle passes forceForceAssistant: true to the post name service, as the
            // Employee and receiver conversions below do.
            return new(self)
            {
                Title = self.Employee.GetFullName(),
                Subtitle = PostNameService.GetFullPostNameWithOrganization(self, forceForceAssistant: true),
                ImageUrl = UserService.GetAvatarUrlOf(self.Employee)
            };
        }

        public static AutocompleteItem<Entity> ToEntityAutocompleteItem(this Appointment self)
        {
            return new(self)
            {
                Title = self.Employee.GetFullName(),
                Subtitle = PostNameService.GetFullPostNameWithOrganization(self, forceForceAssistant: true),
                ImageUrl = UserService.GetAvatarUrlOf(self.Employee)
            };
        }

        public static AutocompleteItem<Entity> ToEntityAutocompleteItem(this Employee self)
        {
            // This passes MainAppointment straight through and without forceForceAssistant, so its
            // subtitle can differ from ToAutocompleteItem for the same employee.
            return new(self)
            {
                Title = self.GetFullName(),
                Subtitle = PostNameService.GetFullPostNameWithOrganization(self.MainAppointment),
                ImageUrl = UserService.GetAvatarUrlOf(self),
            };
        }

        public static AutocompleteItem<Contractor> ToAutocompleteItem(this Contractor self)
        {
            return new(self)
            {
                Title = self.Name,
                Subtitle = self.Address.ToDisplayString()
            };
        }

        public static AutocompleteItem<Employee> ToAutocompleteItem(this Employee self, string subtitle = null)
        {
            // A subtitle supplied by the caller wins. Otherwise the post name of the main
            // appointment is used, and the subtitle stays null when the employee has no main
            // appointment.
            return new(self)
            {
                Title = self.GetFullName(),
                Subtitle = subtitle ?? self.MainAppointment?.Let(x => PostNameService.GetFullPostNameWithOrganization(x, forceForceAssistant: true)),
                ImageUrl = UserService.GetAvatarUrlOf(self)
            };
        }

        public static AutocompleteItem<DiscussionMessageReceiver> ToAutocompleteItem(this DiscussionMessageReceiver self)
        {
            // Title and subtitle are chosen by receiver type: org units and employees show their
            // own data, while All and Self get fixed Russian captions.
            switch (self.Type)
            {
                case DiscussionMessageReceiverType.OrgUnit:
                    return new(self)
                    {
                        Title = self.OrgUnit.DisplayName,
                        Subtitle = self.OrgUnit.GetBossName()
                    };

                case DiscussionMessageReceiverType.Employee:
                    // The main appointment may be null; the ?. below then leaves the subtitle
                    // null.
                    var appointment = self.Employee.MainAppointment;

                    return new(self)
                    {
                        Title = self.Employee.GetFullName(),
                        Subtitle = appointment?.Let(x => PostNameService.GetFullPostNameWithOrganization(x, forceForceAssistant: true)),
                        ImageUrl = UserService.GetAvatarUrlOf(self.Employee)
                    };

                case DiscussionMessageReceiverType.All:
                    return new(self)
                    {
                        Title = "Всем",
                        Subtitle = "Все сотрудники, у которых есть доступ к документу"
                    };
                    
                case DiscussionMessageReceiverType.Self:
                    return new(self)
                    {
                        Title = "Себе",
                        Subtitle = "Сообщение увидите только Вы"
                    };

                default:
                    // Any receiver type without a case here throws, so a new enum value needs its
                    // own branch.
                    throw new ArgumentOutOfRangeException(self.Type.ToString());
            }            
        }
    }
}
