/*
 * Makes a deep copy of an object graph by reflection. Values of the types IsImmutable lists are
 * shared as they are, while one-dimensional arrays and other objects are cloned and their
 * reference fields copied in turn. A map from originals to copies, keyed by reference identity and
 * new for each call to Of, copies an object reached twice only once and lets cycles end.
 */
using System.Reflection;

namespace Demands.Storage.InMemory;

/// <summary>
/// Copies a stored value with everything it references, so a caller never holds an object that
/// lives in the store.
/// </summary>
internal static class DeepCopy
{
    /// <summary>
    /// MemberwiseClone is protected on object, so it is reached through reflection to clone any
    /// type that has no public copy method.
    /// </summary>
    private static readonly MethodInfo MemberwiseCloneMethod =
        typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic)!;

    public static T Of<T>(T value) => (T)Copy(value, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));

    private static object Copy(object value, Dictionary<object, object> copies)
    {
        if (value == null || IsImmutable(value.GetType()))
        {
            return value;
        }

        if (copies.TryGetValue(value, out var existing))
        {
            return existing;
        }

        if (value is Array array)
        {
            var arrayCopy = (Array)array.Clone();
            copies[value] = arrayCopy;
            // For arrays of rank above one, and for arrays of immutable elements, the elements
            // stay as the shallow Clone left them.
            if (array.Rank == 1 && !IsImmutable(array.GetType().GetElementType()!))
            {
                for (var i = 0; i < array.Length; i++)
                {
                    arrayCopy.SetValue(Copy(array.GetValue(i), copies), i);
                }
            }

            return arrayCopy;
        }

        var copy = MemberwiseCloneMethod.Invoke(value, null)!;
        // The copy is added to the map before its fields are walked, so a field leading back to
        // value gets this same copy instead of recursing forever.
        copies[value] = copy;
        // GetFields with DeclaredOnly, on each type up the base chain, reaches the private fields
        // of base classes, which the derived type alone would not return.
        for (var type = value.GetType(); type != null; type = type.BaseType)
        {
            foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (!IsImmutable(field.FieldType))
                {
                    field.SetValue(copy, Copy(field.GetValue(value), copies));
                }
            }
        }

        return copy;
    }

    internal static bool IsImmutable(Type type) =>
        type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) ||
        type == typeof(Guid) || type == typeof(DateTime) || type == typeof(DateTimeOffset) ||
        type == typeof(DateOnly) || type == typeof(TimeOnly) || type == typeof(TimeSpan) ||
        typeof(Type).IsAssignableFrom(type) || typeof(Delegate).IsAssignableFrom(type);
}
