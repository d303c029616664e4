/*
 * Turns enum members into display-name and value pairs for views. It caches one shared instance
 * per member for each enum type and returns arrays of those instances: every member, every member
 * but some, or a chosen list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Demands.Application.View.DTO
{
    public sealed class EnumValueViewDTO : ViewDTO
    {
        /// <summary>
        /// Static fields of a generic class are initialised once per closed type, so each enum T
        /// builds its dictionary on first use. Distinct drops the repeated values that aliased
        /// member names yield from Enum.GetValues; without it, ToDictionary would throw on the
        /// duplicate key.
        /// </summary>
        private static class EnumValueViewDTOHolder<T>
            where T : Enum
        {
            public static readonly IReadOnlyDictionary<T, EnumValueViewDTO> All =
                System.Enum.GetValues(typeof(T))
                    .Cast<T>()
                    .Distinct()
                    .ToDictionary(x => x, x => new EnumValueViewDTO { Name = x.GetDisplayName(),  Value = x.ToString() });
        }

        public static EnumValueViewDTO[] GetAll<T>() 
            where T : Enum
        {
            return EnumValueViewDTOHolder<T>.All.Values.ToArray();
        }
        
        public static EnumValueViewDTO[] GetAllExcept<T>(params T[] toExcept) 
            where T : Enum
        {
            return EnumValueViewDTOHolder<T>.All.Keys.Except(toExcept).Select(x => EnumValueViewDTOHolder<T>.All[x]).ToArray();
        }

        public static EnumValueViewDTO Get<T>(T value) 
            where T : Enum
        {
            // Throws KeyNotFoundException for a value with no defined member, such as a combined
            // flag or a cast integer.
            return EnumValueViewDTOHolder<T>.All[value];
        }

        public static EnumValueViewDTO[] Get<T>(IEnumerable<T> values)
            where T : Enum
        {
            return GetFromValues(values);
        }

        public static EnumValueViewDTO[] Get<T>(params T[] values)
            where T : Enum
        {
            return GetFromValues(values);
        }

        private static EnumValueViewDTO[] GetFromValues<T>(IEnumerable<T> values)
            where T : Enum
        {
            // Keeps the input order and repeats, so passing the same value twice returns the same
            // cached instance twice.
            return values.Select(x => EnumValueViewDTOHolder<T>.All[x]).ToArray();
        }
        
        public string Name { get; init; }
        public string Value { get; init; }

        /// <summary>
        /// This is the only mutable member, and Get returns the cached instances themselves, so
        /// setting it on a returned object changes what every later caller sees for that value.
        /// </summary>
        public EnumValueViewDTO[] PossibleValues { get; set; }
    }
}
