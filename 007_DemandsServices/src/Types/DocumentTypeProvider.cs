using System.Collections.Concurrent;
using Demands.Core.Data.Extensions;
using Demands.Core.Data.Interfaces;
using Demands.Core.Model.DocumentTypes;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Types.Factories;

namespace Demands.Services.Types;

/// <summary>
/// The document types built by the registered type factories, each set up further by every
/// registered type configuration (the add-on modules') and then by the configuration an administrator
/// saved for it (its name, short name, discussion receiver scope). They are built on first use, since the
/// factories resolve actions and triggers that themselves use the document services.
/// </summary>
public class DocumentTypeProvider : IDocumentTypeProvider
{
    private readonly IEnumerable<IDocumentTypeFactory> _factories;
    private readonly IEnumerable<IDocumentTypeConfiguration> _configurations;
    private readonly IDocumentTypeConfigurationDataService _storedConfigurations;
    private readonly object _sync = new();
    private ConcurrentDictionary<Guid, DocumentType>? _types;

    public DocumentTypeProvider(IEnumerable<IDocumentTypeFactory> factories, IEnumerable<IDocumentTypeConfiguration> configurations,
        IDocumentTypeConfigurationDataService storedConfigurations)
    {
        _factories = factories;
        _configurations = configurations;
        _storedConfigurations = storedConfigurations;
    }

    private ConcurrentDictionary<Guid, DocumentType> Types
    {
        get
        {
            if (_types == null)
            {
                lock (_sync)
                {
                    _types ??= Build();
                }
            }

            return _types;
        }
    }

    /// <summary>
    /// Takes the given types as they are, in place of the factories' ones.
    /// </summary>
    public void Initialize(IEnumerable<DocumentType> documentTypes)
    {
        _types = new ConcurrentDictionary<Guid, DocumentType>(documentTypes.ToDictionary(x => x.Id));
    }

    public DocumentType GetType(Guid typeId)
    {
        return Types.TryGetValue(typeId, out var type)
            ? type
            : throw new EntityNotFoundException($"Тип документа {typeId} не найден");
    }

    public IReadOnlyCollection<DocumentType> GetAllTypes()
    {
        return Types.Values.ToList();
    }

    public void Update(DocumentType documentType)
    {
        Types[documentType.Id] = documentType;
    }

    private ConcurrentDictionary<Guid, DocumentType> Build()
    {
        var types = _factories.Select(x => x.Create()).ToList();
        foreach (var configuration in _configurations)
        {
            types.ForEach(configuration.Configure);
        }

        foreach (var stored in _storedConfigurations.GetAllAsync().GetAwaiter().GetResult().Select(x => x.FromDataDTO()))
        {
            types.SingleOrDefault(x => x.Id == stored.Id)?.ApplyConfiguration(stored);
        }

        return new ConcurrentDictionary<Guid, DocumentType>(types.ToDictionary(x => x.Id));
    }
}
