/*
 * Keeps user settings in memory, keyed by employee id and stored as data DTOs that are converted
 * back on read. Initialize loads all settings through a scoped data service and replaces the cache
 * contents. AddOrUpdate then keeps individual entries current.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Data.DTO;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model;
using Demands.Core.Model.Organization;
using Microsoft.Extensions.DependencyInjection;
using Solo.Toolbox.Extensions;

namespace Demands.Services
{
  /// <summary>
  /// Кэш для настроек пользователей
  /// </summary>
  public class UserSettingsCache : BaseService
  {
    private readonly ConcurrentDictionary<Guid, UserSettingsDataDTO> _cache = new();
    private readonly IServiceProvider _serviceProvider;

    /// <summary>
    /// Получить настройки сотрудника
    /// </summary>
    public UserSettings? Get(Employee employee)
    {
      // An employee with no cached entry yields null rather than an exception.
      var userSettingDTO = _cache.GetOrDefault(employee.Id);
      return userSettingDTO?.FromDataDTO();
    }

    /// <summary>
    /// Добавить в кэш или обновить
    /// </summary>
    public void AddOrUpdate(UserSettings userSettings)
    {
      var userSettingsDTO = userSettings.ToDataDTO();
      // Both value factories return the same DTO, so an existing entry is simply replaced.
      _cache.AddOrUpdate(
        userSettingsDTO.EmployeeId,
        id => userSettingsDTO,
        (id, dto) => userSettingsDTO);
    }

    /// <summary>
    /// Инициализирует кэш данных
    /// </summary>
    public async Task Initialize(CancellationToken ct)
    {
      // The data service is resolved from a scope that is disposed when the method returns.
      using var scope = _serviceProvider.CreateScope();
      var userSettingsDTOs = await scope.ServiceProvider.GetRequiredService<IUserSettingsDataService>().GetAll(ct);
      // The clear runs only after the awaited load, so a failed or cancelled load keeps the
      // previous entries.
      _cache.Clear();
      // If the load returns several DTOs for one employee, TryAdd keeps the first.
      userSettingsDTOs.ForEach(x => _cache.TryAdd(x.EmployeeId, x));
    }

    public UserSettingsCache(IServiceProvider serviceProvider)
    {
      _serviceProvider = serviceProvider;
    }
  }
}
