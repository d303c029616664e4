namespace Demands.Services;

/// <summary>
/// Maps a document command type to the name it is stored under, and back.
/// </summary>
public interface IDocumentCommandTypeNameResolver
{
    string GetName(Type commandType);

    Type GetType(string name);
}
