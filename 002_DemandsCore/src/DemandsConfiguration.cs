using System.Collections.Generic;
using System;

namespace Demands.Core;

public class DemandsConfiguration
{
    private string _baseUrl = null!;
    private string? _overrideBaseUrl;

    /// <summary>
    ///     Время ожидания конвертации файлов в миллисекундах
    /// </summary>
    public int FileConversionTimeout { get; set; } = 60000;

    public bool TestMode { get; set; }

    /// <summary>
    ///     Идентификаторы видом документов для привилегированного пользователя в тестах
    /// </summary>
    public Guid[] DocumentTypeIds { get; set; } = null!;

    /// <summary>
    ///     Отключенные виды документов
    /// </summary>
    public string[] DisabledDocumentTypes { get; set; } = null!;

    /// <summary>
    ///     Значения полей комментарий по умолчанию при выставлении ознакомления
    /// </summary>
    public string[] AcquaintanceSuggestedComments { get; set; } = null!;

    public IReadOnlyDictionary<string, string[]>? ADRolesMap { get; set; }

    /// <summary>
    ///     Роли по умолчанию для новых пользователей
    /// </summary>
    public string[] DefaultRoles { get; set; } = null!;

    /// <summary>
    ///     Если параметр установлен в TRUE, то к имени очередей джоб hangfire добавляется имя локальной машины через прочерк
    ///     в качестве префикса
    /// </summary>
    public bool AddLocalMachinePrefixToHangfireJobQueues { get; set; }

    public bool UpdateSearchIndexImmediately { get; set; }

    public bool DisableSearchIndexPatching { get; set; }

    /// <summary>
    /// Включить в результаты ознакомления всех сотрудников оргструктуры получателя. 
    /// При отключенном значении работает старая логика, для получателейOrgUnit ознакомления выставлялись только непосредственному начальнику и врио
    /// (По умолчанию true, ознакомлять всех сотрудников оргструктуры)
    /// </summary>
    public bool EnableOrgUnitWideAcquaintance { get; set; } = true;

    public bool UpdateSearchIndexInWebRequestScope { get; set; }

    public bool EnableCheckingHostHeader { get; set; }

    public IReadOnlyDictionary<string, ConnectionStringEntry>? ConnectionStrings { get; set; }

    /// <summary>
    /// Lookups by key return null when ConnectionStrings is null or the key is absent.
    /// </summary>
    public ConnectionStringEntry? DemandsConnectionString => ConnectionStrings?.GetValueOrDefault("Demands");
    public ConnectionStringEntry? SearchEngineConnectionString => ConnectionStrings?.GetValueOrDefault("SearchEngine");
    public ConnectionStringEntry? BossConnectionString => ConnectionStrings?.GetValueOrDefault("Boss");

    public string BaseUrl
    {
        get => _baseUrl;
        set
        {
            _baseUrl = value.TrimEnd('/');
            // Every link format is rebuilt here each time BaseUrl is assigned, so the formats
            // always follow the last value set; they stay null until BaseUrl is first assigned.
            ProfileHistoryUrlFormat = _baseUrl + "/#profile/{0}/history/{1}/doc/{2}";
            DiscussionUrlFormat = _baseUrl + "/#profile/{0}/history/{1}/doc/{2}/discussion";
            SearchAliasUrlFormat = _baseUrl + "/#/searchAlias/{0}";
            ResetPasswordUrlFormat = _baseUrl + "/#/restoreAccess/{0}/{1}";
            ConfirmRegistrationUrlFormat = _baseUrl + "/#/register/{0}/{1}";
            OnSignUrl = _baseUrl + "/#/docs/investigation";
            TaskUrlFormat = _baseUrl + "/#/docs/all/doc/{0}/task/{1}";
            DocumentUrlFormat = _baseUrl + "/#/docs/all/doc/{0}";
        }
    }

    public string ProfileHistoryUrlFormat { get; private set; }
    public string DiscussionUrlFormat { get; private set; }
    public string OnSignUrl { get; private set; }

    public string SearchAliasUrlFormat { get; private set; }

    public string ResetPasswordUrlFormat { get; private set; }

    public string ConfirmRegistrationUrlFormat { get; private set; }

    public string TaskUrlFormat { get; private set; }

    public string DocumentUrlFormat { get; private set; }

    /// <summary>
    ///     Дефолтное задание по документу
    /// </summary>
    public string DefaultImplementationTaskTitle { get; set; }

    public string? OverrideBaseUrl
    {
        get => _overrideBaseUrl;
        set
        {
            _overrideBaseUrl = value?.TrimEnd('/');

            // On null the override formats keep their previous values rather than being cleared.
            if (value != null)
            {
                OverrideResetPasswordUrlFormat = _overrideBaseUrl + "/#/restoreAccess/{0}/{1}";
                OverrideConfirmRegistrationUrlFormat = _overrideBaseUrl + "/#/register/{0}/{1}";
            }
        }
    }

    public string OverrideResetPasswordUrlFormat { get; private set; }

    public string OverrideConfirmRegistrationUrlFormat { get; private set; }

    public class ConnectionStringEntry
    {
        /// <summary>
        /// Obsoleted
        /// </summary>
        [Obsolete("Use Provider instead")]
        public string? ProviderName { get => Provider; set => Provider = value; }

        public string? Provider { get; set; }
        public string? ConnectionString { get; set; }

        /// <summary>
        /// The provider name is compared case-insensitively, and a null Provider matches only a
        /// null argument.
        /// </summary>
        public bool ProviderIs(string provider) => string.Equals(Provider, provider, StringComparison.OrdinalIgnoreCase);
    }
}
