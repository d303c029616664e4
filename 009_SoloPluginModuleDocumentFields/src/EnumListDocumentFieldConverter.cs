/*
 * Makes the generic core enum list field converter available in the plugin namespace for any enum
 * type T, passing both conversion switches unchanged to its base.
 */
using System;
using Demands.Core.Converters.Public.DocumentFields;

namespace Solo.Plugin.Module.DocumentFields
{
    public class EnumListDocumentFieldConverter<T> : Demands.Core.Converters.Public.DocumentFields.EnumListDocumentFieldConverter<T>
        where T : Enum
    {
        public EnumListDocumentFieldConverter(bool disableViewConvert = false, bool disableApiConvert = false) : base(disableViewConvert, disableApiConvert)
        {
        }
    }
}
