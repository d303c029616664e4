/*
 * Registry definition with a name, an optional description, a strategy for retroactive
 * registration and a list of number components.
 */
namespace Demands.Core.Model.Registries
{
    public class Registry : Entity
    {
        public string Name { get; set; } = null!;
        public string? Description { get; set; }
        public RetroactiveRegistrationStrategy RetroactiveRegistrationStrategy { get; set; } = null!;

        public List<RegistryNumberComponent> NumberComponents { get; set; } = null!;
    }
}
