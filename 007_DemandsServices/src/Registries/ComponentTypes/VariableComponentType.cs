/*
 * Base for registry number component types. Subclasses must supply the names, description and
 * rendering. The condition description, uniqueness flag and validation default to null, false and
 * a no-op.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Registries;

namespace Demands.Services.Registries.ComponentTypes;

public abstract class VariableComponentType : IRegistryNumberComponentType
{
    public abstract string Name { get; }
    public abstract string DisplayName { get; }
    public abstract string Description { get; }
    
    public virtual string ConditionDescription => null;

    /// <summary>
    /// Render gets the document, registry and registration date. RenderExample gets only the
    /// component, so an example cannot depend on a real document.
    /// </summary>
    public abstract string Render(Document document, Registry registry, RegistryNumberComponent component, DateTime registrationDate);
    public abstract string RenderExample(RegistryNumberComponent component);
    
    public virtual bool IsUnique => false;

    public virtual void Validate(RegistryNumberComponent component)
    {
    }
}
