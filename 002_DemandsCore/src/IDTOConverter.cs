/*
 * Converts objects to and from their DTO form, with Type and DTOType naming the two sides and Mark
 * tagging the converter. The reverse conversion can take a document, which is null by default.
 */
using Demands.Core.Model.Documents;

namespace Demands.Core
{
    public interface IDTOConverter
    {
        DTOConverterMark Mark { get; }
        Type Type { get; }
        Type DTOType { get; }

        object ConvertToDTO(object obj);
        object ConvertFromDTO(object dto, Document? document = null);
    }
}
