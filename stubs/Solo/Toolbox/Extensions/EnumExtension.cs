// Stand-in for the host SDK's Solo.Toolbox.Extensions: display names of enum members.
using System.ComponentModel.DataAnnotations;
using System.Reflection;

namespace Solo.Toolbox.Extensions;

public static class EnumExtension
{
    /// <summary>
    /// The Name of the member's [Display] attribute, or the member name when it has none.
    /// </summary>
    public static string GetDisplayName<T>(this T value) where T : Enum
    {
        var name = value.ToString();
        var member = value.GetType().GetField(name);
        return member?.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? name;
    }
}
