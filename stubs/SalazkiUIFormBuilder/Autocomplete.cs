// Stand-in for the outside SalazkiUIFormBuilder library: autocomplete controls, which ask the
// server for their options with a request carrying TData.
using SalazkiUIFormBuilder.Requests;

namespace SalazkiUIFormBuilder.Autocomplete;

public class ValueAutocompleteControlDTO<TData> : FieldControlDTO
{
    public HttpRequest<TData>? Request { get; set; }
}

/// <summary>An autocomplete that holds several values.</summary>
public class MultiValueAutocompleteControlDTO<TData> : ValueAutocompleteControlDTO<TData>
{
}
