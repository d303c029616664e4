/*
 * Single-value autocomplete control whose Request is set from InitializeRequest for query type
 * TData at construction.
 */
using Demands.Application.Autocompletes;

namespace Demands.Application.View.DTO.DocumentTypeConfigurations.Controls;

/// <summary>
/// The base class has the same name, so global:: names the library type.
/// </summary>
public class ValueAutocompleteControlDTO<TData> : global::SalazkiUIFormBuilder.Autocomplete.ValueAutocompleteControlDTO<TData>
    where TData : IAutocompleteQuery, new()
{
    public ValueAutocompleteControlDTO()
    {
        Request = this.InitializeRequest<TData>();
    }
}
