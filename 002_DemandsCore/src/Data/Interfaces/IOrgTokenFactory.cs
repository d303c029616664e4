/*
 * Creates organization search tokens from a token definition and a value. Overloads take an enum
 * (plain or nullable), a string, a nullable boolean, a nullable Guid or a nullable date. Each
 * overload can mark the token as negative and attach display text, and both default to off and
 * null.
 */
using Demands.Core.Model.Organization.OrgGroups;
using Demands.Core.Model.Search;

namespace Demands.Core.Data.Interfaces
{
    public interface IOrgTokenFactory
    {
        OrgToken Create<T>(TokenDefinition definition, T? value, bool isNegative = false, string text = null) where T : struct, Enum;
        OrgToken Create<T>(TokenDefinition definition, T value, bool isNegative = false, string text = null) where T : struct, Enum;
        OrgToken Create(TokenDefinition definition, string value, bool isNegative = false, string text = null);
        OrgToken Create(TokenDefinition definition, bool? value, bool isNegative = false, string text = null);
        OrgToken Create(TokenDefinition definition, Guid? value, bool isNegative = false, string text = null);
        OrgToken Create(TokenDefinition definition, DateTime? value, bool isNegative = false, string text = null);
    }
}
