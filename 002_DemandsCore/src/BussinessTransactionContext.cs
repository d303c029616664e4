/*
 * Static facade over a business transaction context that is resolved from the service locator on
 * every access. Initialize stores the client application under a fixed key, and ClientApplication
 * reads it back, throwing InvalidOperationException if it was never set. Get, GetOrAdd and Set
 * pass straight through to the resolved context.
 */
using System;
using Demands.Core.Model;

namespace Demands.Core;

public static class BussinessTransactionContext
{
    private const string ClientApplicationKey = "ClientApplicationKey";

    private static IBusinessTransactionContext Context => Service<IBusinessTransactionContext>.GetInstance();

    public static WellKnownApplication ClientApplication => GetSafe<WellKnownApplication>(ClientApplicationKey);

    public static T Get<T>(string key) => Context.GetOrDefault<T>(key);

    public static T GetOrAdd<T>(string key, T defaultValue)
    {
        var value = Context.GetOrDefault<T>(key);

        // A stored null is treated the same as a missing value here,
        // and a key that is absent will be added.
        if (value == null || !Context.Has(key))
        {
            value = defaultValue;
            Context.Set(key, value);
        }

        return value;
    }

    public static void Set<T>(string key, T value) => Context.Set(key, value);

    public static void Initialize(WellKnownApplication application) => Context.Set(ClientApplicationKey, application);

    private static T GetSafe<T>(string key)
    {
        // Only the presence of the key is checked, so a stored default value still counts as
        // initialized.
        if (!Context.Has(key))
            throw new InvalidOperationException("Контекст бизнес транзакции не проинициализирован");

        return Context.GetOrDefault<T>(key);
    }
}
