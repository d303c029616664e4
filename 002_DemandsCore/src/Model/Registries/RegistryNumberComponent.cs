/*
 * One part of a registry number, made of a type name and an optional value.
 */
namespace Demands.Core.Model.Registries
{
    public class RegistryNumberComponent
    {
        public string TypeName { get; set; } = null!;
        public string? Value { get; set; }
    }
}
