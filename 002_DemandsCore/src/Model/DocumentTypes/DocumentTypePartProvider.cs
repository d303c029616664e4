using Solo.Toolbox.Extensions;

namespace Demands.Core.Model.DocumentTypes;

/// <summary>
/// The document type part provider.
/// </summary>
public sealed class DocumentTypePartProvider
{
	/// <summary>
	/// Maps each contract type (an interface or base class) to every part type that implements or
	/// derives from it.
	/// </summary>
	private readonly IReadOnlyDictionary<Type, IReadOnlyCollection<Type>> _partTypesByContractType;

	/// <summary>
	/// Initializes a new instance of the <see cref="DocumentTypePartProvider"/> class.
	/// Инициализирует новый экземпляр класса <see cref="DocumentTypePartProvider"/>.
	/// </summary>
	public DocumentTypePartProvider(IEnumerable<Type> partTypes)
	{
		// Lists stay mutable while building and are exposed read-only afterwards.
		var partTypesByContractType = new Dictionary<Type, List<Type>>();
		foreach (var partType in partTypes)
		{
			// IDocumentPart and IDocumentPart<T> are skipped as keys, so they never resolve to a
			// part type.
			partType.GetInterfaces()
				.Where(x => !IsDocumentPartType(x))
				.Select(x => partTypesByContractType.GetOrAdd(x, _ => new List<Type>()))
				.ForEach(x => x.Add(partType));

			// Every base class up to object is registered too, so a part is found through any
			// ancestor.
			GetBaseTypes(partType)
				.Select(x => partTypesByContractType.GetOrAdd(x, _ => new List<Type>()))
				.ForEach(x => x.Add(partType));
		}

		_partTypesByContractType = partTypesByContractType
			.ToDictionary(x => x.Key, x => (IReadOnlyCollection<Type>) x.Value);
	}

	/// <summary>
	/// Gets document part type by contract type.
	/// </summary>
	public Type? Get<T>()
		where T : IDocumentPart<T>
	{
		return Get(typeof(T));
	}

	/// <summary>
	/// Gets document part type by contract type.
	/// </summary>
	public Type? Get(Type contractType)
	{
		var types = _partTypesByContractType.GetValueOrDefault(contractType);
		if (types == null)
			return null;

		// Throws when more than one part type shares the contract; use GetAll for contracts with
		// several implementations.
		return types.SingleOrDefault();
	}

	/// <summary>
	/// Gets all document parts types by contract type.
	/// </summary>
	public IReadOnlyCollection<Type> GetAll<T>()
		where T : IDocumentPart<T>
	{
		return GetAll(typeof(T));
	}

	/// <summary>
	/// Gets all document parts types by contract type.
	/// </summary>
	public IReadOnlyCollection<Type> GetAll(Type contractType)
	{
		// An unknown contract yields an empty collection, never null.
		return _partTypesByContractType.GetValueOrDefault(contractType) ?? Array.Empty<Type>();
	}

	private static IEnumerable<Type> GetBaseTypes(Type type)
	{
		var workType = type.BaseType;
		// Assumes a class type; an interface or object itself has a null BaseType and would not
		// stop at object here.
		while (workType != typeof(object))
		{
			yield return workType;
			workType = workType!.BaseType;
		}
	}

	private static bool IsDocumentPartType(Type type)
	{
		return type == typeof(IDocumentPart) || type.IsGenericType &&
			type.GetGenericTypeDefinition() == typeof(IDocumentPart<>);
	}
}
