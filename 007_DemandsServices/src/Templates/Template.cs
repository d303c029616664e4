/*
 * Base for templates; Name defaults to the runtime type's simple name.
 */
namespace Demands.Services.Templates;

public abstract class Template
{
    public virtual string Name => GetType().Name;
}
