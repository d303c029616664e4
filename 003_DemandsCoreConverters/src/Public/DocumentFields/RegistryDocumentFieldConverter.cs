/*
 * Converts a field that holds a Registry entity. Storage keeps the entity's Guid as a string and
 * reads it back through the registry cache service. Every view and API conversion returns null
 * regardless of input.
 */
using System;
using Demands.Application.View.DTO;
using Demands.Core.Model.Registries;
using Demands.Services.Registries;

namespace Demands.Core.Converters.Public.DocumentFields;

public abstract class RegistryDocumentFieldConverter : DocumentFieldConverter
{
    /// <summary>
    /// Both flags are fixed at false, and subclasses cannot set them through this constructor.
    /// </summary>
    protected RegistryDocumentFieldConverter() : base(false, false)
    {
    }

    /// <summary>
    /// The cache service is resolved on each access rather than kept in a field.
    /// </summary>
    private IRegistryCache Cache => Service<IRegistryCache>.GetInstance();

    public override Type ViewDTOType => typeof(ViewDTO);

    public override string ToDataDTO(object value)
    {
        var entity = (Registry)value;
        if (entity == null)
        {
            return null;
        }

        return entity.Id.ToString();
    }

    public override object FromDataDTO(string value)
    {
        // A stored string that is not a Guid makes Guid.Parse throw FormatException before the
        // cache is consulted.
        return value != null ? Cache.Get(Guid.Parse(value)) : null;
    }

    public override object ToViewDTO(object value)
    {
        return null;
    }

    public override object FromViewDTO(object value)
    {
        return null;
    }

    public override object ToApiDTO(object value)
    {
        return null;
    }

    public override object FromApiDTO(object value)
    {
        return null;
    }
}
