/*
 * Indexes converters into lookup tables, one set per mark. The constructor groups converters by
 * Mark, and each group builds a DTOConverterMap holding three dictionaries: by object type, by DTO
 * type, and by the pair of both. Converters that share a key stay together in one list in input
 * order, and duplicates are kept.
 */
using System.Collections.Generic;
using System.Linq;
using Demands.Core.Model;
using Solo.Toolbox.Extensions;
using System;

namespace Demands.Core;

public class DTOConverter
{
    private readonly Dictionary<DTOConverterMark, DTOConverterMap> _converterMapByMark;

    /// <summary>
    /// The mark indexer throws KeyNotFoundException for a mark that no converter carried; inside a
    /// known mark, a missing key gives an empty list.
    /// </summary>
    public IReadOnlyList<IDTOConverter> Get(DTOConverterMark mark, Type type, Type dtoType) =>
        _converterMapByMark[mark].Get(type, dtoType);

    public IReadOnlyList<IDTOConverter> GetByObjectType(DTOConverterMark mark, Type type) =>
        _converterMapByMark[mark].GetByObjectType(type);

    public IReadOnlyList<IDTOConverter> GetByDTOType(DTOConverterMark mark, Type dtoType) =>
        _converterMapByMark[mark].GetByDTOType(dtoType);

    /// <summary>
    /// Grouping happens once here; each converter goes into exactly one mark's map.
    /// </summary>
    public DTOConverter(IEnumerable<IDTOConverter> converters) =>
        _converterMapByMark = converters.GroupBy(x => x.Mark)
            .ToDictionary(x => x.Key, x => new DTOConverterMap(x));

    private class DTOConverterMap
    {
        private readonly Dictionary<Type, List<IDTOConverter>> _convertersByObjectType;
        private readonly Dictionary<Type, List<IDTOConverter>> _convertersByDTOType;
        private readonly Dictionary<(Type type, Type dtoType), List<IDTOConverter>> _convertersByTypeAndDTOType;

        public IReadOnlyList<IDTOConverter> Get(Type type, Type dtoType) =>
            (IReadOnlyList<IDTOConverter>)_convertersByTypeAndDTOType.GetOrDefault((type, dtoType)) ?? Array.Empty<IDTOConverter>();

        public IReadOnlyList<IDTOConverter> GetByObjectType(Type type) =>
            (IReadOnlyList<IDTOConverter>)_convertersByObjectType.GetOrDefault(type) ?? Array.Empty<IDTOConverter>();

        public IReadOnlyList<IDTOConverter> GetByDTOType(Type dtoType) =>
            (IReadOnlyList<IDTOConverter>)_convertersByDTOType.GetOrDefault(dtoType) ?? Array.Empty<IDTOConverter>();

        public DTOConverterMap(IEnumerable<IDTOConverter> converters)
        {
            _convertersByObjectType = new();
            _convertersByDTOType = new();
            _convertersByTypeAndDTOType = new();

            foreach (var converter in converters)
            {
                // Each converter is added to all three tables, and the list for a key is created
                // the first time that key is seen.
                _convertersByObjectType.GetOrAdd(converter.Type, x => new()).Add(converter);
                _convertersByDTOType.GetOrAdd(converter.DTOType, x => new()).Add(converter);
                _convertersByTypeAndDTOType.GetOrAdd((converter.Type, converter.DTOType), x => new()).Add(converter);
            }
        }
    }
}
