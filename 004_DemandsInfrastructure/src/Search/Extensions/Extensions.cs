/*
 * Extension helpers that configure the search engine's token builders from the domain model and
 * translate the domain's sort enums to the engine's. Each preset sets what a token stores for a
 * value (Guid id, number or date), the string shown for it, and the terms it can be found by. The
 * Token and TextToken helpers name a token type after a TokenDefinition.
 */
using System.Linq.Expressions;
using Demands.Core.Model;
using Demands.Core.Model.Contractors;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Search;
using Salazki.SearchEngine;
using SortDirection = Demands.Core.Model.Search.SortDirection;
using TokenSortField = Demands.Core.Model.Search.TokenSortField;
using SearchSortDirection = Salazki.SearchEngine.SortDirection;
using SearchTokenSortField = Salazki.SearchEngine.TokenSortField;

namespace Demands.Infrastructure.Search.Extensions;

public static class Extensions
{
    public static ITokenTypeDefinitionBuilder<T> Token<T>(this ITokenDefinitionsBuilder<T> self, TokenDefinition definition)
    {
        // The registered name is definition.Name, the same key TokensToQueryConverter uses to look
        // up customizers.
        return self.Token(definition.Name).DisplayName(definition.DisplayName);
    }

    public static ITextTokenTypeDefinitionBuilder<T> TextToken<T>(this ITokenDefinitionsBuilder<T> self, TokenDefinition definition)
    {
        return self.TextToken(definition.Name).DisplayName(definition.DisplayName);
    }

    public static ITokenDefinitionBuilder<OrgUnit, T> OrgUnit<T>(this ITokenDefinitionBuilder<OrgUnit, T> self)
    {
        // Boss?.LastName puts a null term in the list when the unit has no boss.
        return self
            .Guid(x => x.Id)
            .String(x => x.DisplayName)
            .Terms(x => [x.Name, x.ToShortName(), x.Boss?.LastName, x.DisplayName]);
    }

    public static ITokenDefinitionBuilder<DateTime?, T> SearchableDateTime<T>(this ITokenDefinitionBuilder<DateTime?, T> self)
    {
        // Both formats use the current culture. The first gives the day without padding, the full
        // month name and a four-digit year; the second gives a two-digit day, month and year
        // separated by dots. A null value yields a null string and null terms.
        return self
            .DateTime(x => x)
            .String(x => x?.ToString("d MMMM yyyy"))
            .Terms(x => [x?.ToString("d MMMM yyyy"), x?.ToString("dd.MM.yy")]);
    }

    public static ITokenDefinitionBuilder<DateTime, T> SearchableDate<T>(this ITokenDefinitionBuilder<DateTime, T> self)
    {
        return self
            .DateTime(x => x)
            .String(x => x.ToString("d MMMM yyyy"))
            .Terms(x => [x.ToString("d MMMM yyyy"), x.ToString("dd.MM.yy")]);
    }

    public static ITokenDefinitionBuilder<Employee, T> Employee<T>(this ITokenDefinitionBuilder<Employee, T> self)
    {
        return self
            .Guid(x => x.Id)
            .String(x => x.GetFullName())
            .Terms(x => [x.LastName, x.FirstName, x.MiddleName]);
    }

    public static ITokenDefinitionBuilder<Contractor, T> Contractor<T>(this ITokenDefinitionBuilder<Contractor, T> self)
    {
        // ModelId takes precedence over Id, so contractors sharing a ModelId produce the same
        // token id.
        return self
            .Guid(x => x.ModelId ?? x.Id)
            .String(x => x.ShortName)
            .Terms(x => [x.ShortName, x.Name, x.Address?.ToDisplayString()]);
    }

    public static ITokenDefinitionBuilder<ContractorRepresentative, T> ContractorRepresentative<T>(this ITokenDefinitionBuilder<ContractorRepresentative, T> self)
    {
        return self
            .Guid(x => x.Id)
            .String(x => x.GetFullName())
            .Terms(x => [x.LastName, x.FirstName, x.MiddleName]);
    }

    public static ITokenDefinitionBuilder<TValue, T> Enum<TValue, T>(this ITokenDefinitionBuilder<TValue, T> self)
        where TValue : System.Enum
    {
        // The (int)(object) cast unboxes the enum, which throws InvalidCastException for enums
        // whose underlying type is not int. The display name serves as both the shown string and
        // the only term.
        return self
            .String(x => x.GetDisplayName())
            .Number(x => (int)(object)x)
            .Terms(x => x.GetDisplayName());
    }

    public static ITokenDefinitionBuilder<TValue, T> Enum<TValue, T, TEnumValue>(this ITokenDefinitionBuilder<TValue, T> self, Func<TValue, TEnumValue> getEnumValue)
        where TEnumValue : System.Enum
    {
        // Same preset for values that carry an enum, reached through getEnumValue for the string,
        // number and term alike.
        return self
            .String(x => getEnumValue(x).GetDisplayName())
            .Number(x => (int)(object)getEnumValue(x))
            .Terms(x => getEnumValue(x).GetDisplayName());
    }

    public static ITokenDefinitionBuilder<TValue, T> KnownEnumValues<TValue, T>(this ITokenDefinitionBuilder<TValue, T> self)
        where TValue : System.Enum
    {
        // Lists every declared member of TValue as a known value.
        return self.KnownValues(System.Enum.GetValues(typeof(TValue)).Cast<TValue>().ToArray());
    }

    public static SearchSortDirection ToSearchEngineSortDirection(this SortDirection self)
    {
        // Any value other than the two named members throws ArgumentOutOfRangeException.
        return self switch
        {
            SortDirection.Ascending => SearchSortDirection.Ascending,
            SortDirection.Descending => SearchSortDirection.Descending,
            _ => throw new ArgumentOutOfRangeException($"self:{self}"),
        };
    }

    public static SearchTokenSortField ToSearchEngineTokenSortField(this TokenSortField self)
    {
        // Each member maps to the engine member of the same name, and any other value throws.
        return self switch
        {
            TokenSortField.First => SearchTokenSortField.First,
            TokenSortField.Last => SearchTokenSortField.Last,
            TokenSortField.Current => SearchTokenSortField.Current,
            TokenSortField.Index => SearchTokenSortField.Index,
            TokenSortField.Count => SearchTokenSortField.Count,
            TokenSortField.Min => SearchTokenSortField.Min,
            TokenSortField.Max => SearchTokenSortField.Max,
            _ => throw new ArgumentOutOfRangeException(nameof(self), self, null)
        };
    }
}
