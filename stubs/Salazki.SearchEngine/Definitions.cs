// Stand-in for the outside Salazki.SearchEngine library: the builders that say which tokens a
// document carries, and the document definition that turns a document into its tokens.
namespace Salazki.SearchEngine;

/// <summary>
/// A part of the document definition that indexes one component TComponent taken from TRoot.
/// </summary>
public abstract class ComponentDefinition<TRoot, TComponent>
{
    public abstract void Build(IComponentDefinitionBuilder<TRoot, TComponent> builder);
}

public interface IDocumentDefinitionBuilder<TRoot>
{
    IDocumentDefinitionBuilder<TRoot> Component<TComponent>(ComponentDefinition<TRoot, TComponent> component);
}

public interface IComponentDefinitionBuilder<TRoot, TComponent>
{
    /// <summary>Documents for which the predicate holds get no tokens from this component.</summary>
    IComponentDefinitionBuilder<TRoot, TComponent> Skip(Func<TRoot, bool> skip);

    IComponentDefinitionBuilder<TRoot, TComponent> Get(Func<TRoot, TComponent> get);

    IComponentDefinitionBuilder<TRoot, TComponent> Tokens(
        Func<ITokenDefinitionsBuilder<TComponent>, IEnumerable<ITokenDefinitionBuilder<TComponent>>> tokens);

    /// <summary>Adds the component, as configured so far, to the document definition.</summary>
    void Build(ComponentDefinition<TRoot, TComponent> component);
}

public interface ITokenDefinitionsBuilder<T>
{
    ITokenTypeDefinitionBuilder<T> Token(string name);

    ITextTokenTypeDefinitionBuilder<T> TextToken(string name);
}

/// <summary>A token definition whose tokens are values taken from T.</summary>
public interface ITokenTypeDefinitionBuilder<T>
{
    ITokenTypeDefinitionBuilder<T> DisplayName(string displayName);

    /// <summary>One token from one value; a null value gives none.</summary>
    ITokenDefinitionBuilder<TValue, T> Value<TValue>(Func<T, TValue> value);

    /// <summary>One token for each value.</summary>
    ITokenDefinitionBuilder<TValue, T> Values<TValue>(Func<T, IEnumerable<TValue>> values);
}

/// <summary>A token definition whose tokens are the words of texts taken from T.</summary>
public interface ITextTokenTypeDefinitionBuilder<T>
{
    ITextTokenTypeDefinitionBuilder<T> DisplayName(string displayName);

    ITokenDefinitionBuilder<T> Text(Func<T, IEnumerable<string?>> texts);
}

/// <summary>One finished token definition over T.</summary>
public interface ITokenDefinitionBuilder<T>
{
}

/// <summary>
/// Says how a value becomes a token. The id comes from the Guid, else the number, else the date,
/// else the string (see TokenIds); a value that gives none of them gives no token.
/// </summary>
public interface ITokenDefinitionBuilder<TValue, T> : ITokenDefinitionBuilder<T>
{
    ITokenDefinitionBuilder<TValue, T> Guid(Func<TValue, Guid?> guid);

    ITokenDefinitionBuilder<TValue, T> String(Func<TValue, string?> text);

    ITokenDefinitionBuilder<TValue, T> Number(Func<TValue, long?> number);

    ITokenDefinitionBuilder<TValue, T> DateTime(Func<TValue, DateTime?> dateTime);

    ITokenDefinitionBuilder<TValue, T> Terms(Func<TValue, IEnumerable<string?>> terms);

    ITokenDefinitionBuilder<TValue, T> Terms(Func<TValue, string?> term);

    /// <summary>Values offered for the definition even when no document carries them, in this order.</summary>
    ITokenDefinitionBuilder<TValue, T> KnownValues(params TValue[] values);
}

/// <summary>
/// What the document definition knows of one token definition.
/// </summary>
public sealed class TokenDefinitionInfo
{
    internal TokenDefinitionInfo(string name) => Name = name;

    public string Name { get; }
    public string? DisplayName { get; internal set; }
    public bool IsText { get; internal set; }
    public List<SearchToken> KnownTokens { get; } = [];
}

/// <summary>
/// The document definition: its components turn a TRoot into the tokens the index keeps.
/// Components are added through IDocumentDefinitionBuilder.
/// </summary>
public sealed class DocumentDefinition<TRoot> : IDocumentDefinitionBuilder<TRoot>
{
    private readonly List<Func<TRoot, IEnumerable<SearchToken>>> _components = [];
    private readonly Dictionary<string, TokenDefinitionInfo> _definitions = [];

    public TokenDefinitionInfo? GetDefinition(string name) => _definitions.GetValueOrDefault(name);

    public IDocumentDefinitionBuilder<TRoot> Component<TComponent>(ComponentDefinition<TRoot, TComponent> component)
    {
        component.Build(new ComponentBuilder<TComponent>(this));
        return this;
    }

    public TokensList GetTokens(TRoot document) => new(_components.SelectMany(x => x(document)));

    internal TokenDefinitionInfo Define(string name) =>
        _definitions.TryGetValue(name, out var info) ? info : _definitions[name] = new TokenDefinitionInfo(name);

    private sealed class ComponentBuilder<TComponent>(DocumentDefinition<TRoot> owner)
        : IComponentDefinitionBuilder<TRoot, TComponent>, ITokenDefinitionsBuilder<TComponent>
    {
        private readonly List<Func<TRoot, bool>> _skips = [];
        private Func<TRoot, TComponent>? _get;
        private readonly List<TokenBuilder<TComponent>> _tokens = [];

        public IComponentDefinitionBuilder<TRoot, TComponent> Skip(Func<TRoot, bool> skip)
        {
            _skips.Add(skip);
            return this;
        }

        public IComponentDefinitionBuilder<TRoot, TComponent> Get(Func<TRoot, TComponent> get)
        {
            _get = get;
            return this;
        }

        public IComponentDefinitionBuilder<TRoot, TComponent> Tokens(
            Func<ITokenDefinitionsBuilder<TComponent>, IEnumerable<ITokenDefinitionBuilder<TComponent>>> tokens)
        {
            _tokens.AddRange(tokens(this).Cast<TokenBuilder<TComponent>>());
            return this;
        }

        public void Build(ComponentDefinition<TRoot, TComponent> component)
        {
            var get = _get ?? throw new InvalidOperationException($"{component.GetType().Name}: Get was not given");
            var skips = _skips.ToArray();
            var tokens = _tokens.ToArray();
            owner._components.Add(root =>
            {
                if (skips.Any(skip => skip(root)))
                    return [];
                var value = get(root);
                return value is null ? [] : tokens.SelectMany(x => x.Create(value)).ToList();
            });
        }

        public ITokenTypeDefinitionBuilder<TComponent> Token(string name) => new TokenTypeBuilder<TComponent>(owner.Define(name));

        public ITextTokenTypeDefinitionBuilder<TComponent> TextToken(string name) => new TextTokenBuilder<TComponent>(owner.Define(name));
    }

    private abstract class TokenBuilder<T>(TokenDefinitionInfo info) : ITokenDefinitionBuilder<T>
    {
        protected TokenDefinitionInfo Info { get; } = info;

        public string Name => Info.Name;

        public abstract IEnumerable<SearchToken> Create(T source);
    }

    private sealed class TokenTypeBuilder<T>(TokenDefinitionInfo info) : ITokenTypeDefinitionBuilder<T>
    {
        public ITokenTypeDefinitionBuilder<T> DisplayName(string displayName)
        {
            info.DisplayName = displayName;
            return this;
        }

        public ITokenDefinitionBuilder<TValue, T> Value<TValue>(Func<T, TValue> value) => new ValueTokenBuilder<TValue, T>(info, x => [value(x)]);

        public ITokenDefinitionBuilder<TValue, T> Values<TValue>(Func<T, IEnumerable<TValue>> values) =>
            new ValueTokenBuilder<TValue, T>(info, x => values(x) ?? []);
    }

    private sealed class ValueTokenBuilder<TValue, T>(TokenDefinitionInfo info, Func<T, IEnumerable<TValue>> values)
        : TokenBuilder<T>(info), ITokenDefinitionBuilder<TValue, T>
    {
        private Func<TValue, Guid?> _guid = _ => null;
        private Func<TValue, string?> _string = _ => null;
        private Func<TValue, long?> _number = _ => null;
        private Func<TValue, System.DateTime?> _dateTime = _ => null;
        private Func<TValue, IEnumerable<string?>>? _terms;

        public ITokenDefinitionBuilder<TValue, T> Guid(Func<TValue, Guid?> guid) { _guid = guid; return this; }

        public ITokenDefinitionBuilder<TValue, T> String(Func<TValue, string?> text) { _string = text; return this; }

        public ITokenDefinitionBuilder<TValue, T> Number(Func<TValue, long?> number) { _number = number; return this; }

        public ITokenDefinitionBuilder<TValue, T> DateTime(Func<TValue, System.DateTime?> dateTime) { _dateTime = dateTime; return this; }

        public ITokenDefinitionBuilder<TValue, T> Terms(Func<TValue, IEnumerable<string?>> terms) { _terms = terms; return this; }

        public ITokenDefinitionBuilder<TValue, T> Terms(Func<TValue, string?> term) { _terms = x => [term(x)]; return this; }

        public ITokenDefinitionBuilder<TValue, T> KnownValues(params TValue[] known)
        {
            Info.KnownTokens.Clear();
            Info.KnownTokens.AddRange(known.Select(CreateOne).OfType<SearchToken>());
            return this;
        }

        public override IEnumerable<SearchToken> Create(T source) => values(source).Select(CreateOne).OfType<SearchToken>();

        private SearchToken? CreateOne(TValue value)
        {
            if (value is null)
                return null;
            var guid = _guid(value);
            var text = _string(value);
            var number = _number(value);
            var date = _dateTime(value);
            long? id = guid is { } g ? TokenIds.Of(g)
                : number is { } n ? n
                : date is { } d ? TokenIds.Of(d)
                : text is not null ? TokenIds.Of(text)
                : null;
            return id is null ? null : new SearchToken(Name, id.Value, guid, text, number, date, _terms?.Invoke(value));
        }
    }

    private sealed class TextTokenBuilder<T>(TokenDefinitionInfo info) : TokenBuilder<T>(info), ITextTokenTypeDefinitionBuilder<T>
    {
        private Func<T, IEnumerable<string?>> _texts = _ => [];

        public ITextTokenTypeDefinitionBuilder<T> DisplayName(string displayName)
        {
            Info.DisplayName = displayName;
            return this;
        }

        public ITokenDefinitionBuilder<T> Text(Func<T, IEnumerable<string?>> texts)
        {
            Info.IsText = true;
            _texts = x => texts(x) ?? [];
            return this;
        }

        public override IEnumerable<SearchToken> Create(T source) => _texts(source)
            .SelectMany(TokenIds.Words)
            .Distinct()
            .Select(word => new SearchToken(Name, TokenIds.Of(word), stringValue: word));
    }
}
