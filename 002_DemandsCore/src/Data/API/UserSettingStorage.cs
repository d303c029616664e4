/*
 * Queues user settings as an Update change; a repeated call for the same Id replaces the earlier
 * DTO.
 */
using Demands.Core.Data.Extensions;
using Demands.Core.Model;

namespace Demands.Core.Data.API;

public static class UserSettingStorage
{
    public static void CreateOrUpdate(UserSettings settings)
    {
        ChangeStorage.Update(settings.ToDataDTO());
    }
}
