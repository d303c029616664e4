/*
 * Maps document command classes to their short class names and back. Both dictionaries are filled
 * once, in the constructor, by scanning every assembly loaded at that moment for public,
 * non-abstract, non-generic subclasses of DocumentCommand.
 */
using System.Collections.Concurrent;
using Demands.Core.Model.Commands;

namespace Demands.Services;

public class DefaultDocumentCommandTypeNameResolver : IDocumentCommandTypeNameResolver
{
    private readonly Dictionary<string, Type> _typeByNameMap;
    private readonly Dictionary<Type, string> _nameByTypeMap;

    #region Implement IDocumentCommandTypeNameResolver

    public string GetName(Type commandType)
    {
        // Both lookups throw KeyNotFoundException for a type or name that the constructor scan did
        // not register.
        return _nameByTypeMap[commandType];
    }

    public Type GetType(string name)
    {
        return _typeByNameMap[name];
    }

    #endregion

    public DefaultDocumentCommandTypeNameResolver()
    {
        _typeByNameMap = new Dictionary<string, Type>();
        _nameByTypeMap = new Dictionary<Type, string>();

        var baseType = typeof(DocumentCommand);

        AppDomain.CurrentDomain.GetAssemblies()
            .SelectMany(x => x.GetTypes())
            .Where(x => x.IsSubclassOf(baseType))
            .Where(x => x.IsPublic && !x.IsAbstract && !x.IsGenericType)
            .ForEach(x =>
            {
                // Keys are bare class names without namespaces, and Add throws on duplicates. Two
                // command classes with the same Name therefore make construction fail.
                _typeByNameMap.Add(x.Name, x);
                _nameByTypeMap.Add(x, x.Name);
            });
    }
}
