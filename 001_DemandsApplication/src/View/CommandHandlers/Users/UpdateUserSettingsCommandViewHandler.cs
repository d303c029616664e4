/*
 * Keeps notification settings per employee in UserSettingsCache, with storage as the persisted
 * copy. ExecuteAsync starts from the cached settings or a fresh object, persists them, and only
 * then refreshes the cache. FillDraft reads the same cache, so a draft opened after a save shows
 * the saved values.
 */
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Users;
using Demands.Core.Data.API;
using Demands.Core.Model;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.View.CommandHandlers.Users
{
    /// <summary>
    /// Saves how the current user (the real employee) is notified and puts the saved settings into
    /// the cache that the notifications read; the draft carries the settings as they are.
    /// </summary>
    public class UpdateUserSettingsCommandViewHandler(UserSettingsCache userSettingsCache, IUserService userService)
        : CommandHandler<UpdateUserSettingsCommandViewDTO>
    {
        public override async Task<object> ExecuteAsync(UpdateUserSettingsCommandViewDTO request, CancellationToken ct)
        {
            var employee = userService.User.RealEmployee;
            // With no cached entry, a new UserSettings bound to the real employee is created.
            // CreateOrUpdate below stores it in either case.
            var settings = userSettingsCache.Get(employee) ?? new UserSettings { Employee = employee };
            settings.NotificationBehavior = request.NotificationBehavior;
            // A null list means no types are disabled. Types repeated by Id are kept once, and
            // DistinctBy keeps the first occurrence.
            settings.NotificationDisabledDocumentTypes = (request.NotificationDisabledDocumentTypes ?? [])
                .Select(x => x.FromViewDTO())
                .DistinctBy(x => x.Id)
                .ToList();

            UserSettingStorage.CreateOrUpdate(settings);
            await ChangeStorage.SaveChanges();
            // The cache is refreshed only after SaveChanges returns, so a failed save leaves the
            // cache as it was.
            userSettingsCache.AddOrUpdate(settings);
            return null;
        }

        protected override void FillDraft(UpdateUserSettingsCommandViewDTO draft, Profile profile)
        {
            // Without cached settings, the draft shows the values of a default UserSettings.
            var settings = userSettingsCache.Get(profile.RealEmployee) ?? new UserSettings();
            draft.NotificationBehavior = settings.NotificationBehavior;
            draft.NotificationDisabledDocumentTypes = settings.NotificationDisabledDocumentTypes.Select(x => x.ToViewDTO()).ToArray();
        }
    }
}
