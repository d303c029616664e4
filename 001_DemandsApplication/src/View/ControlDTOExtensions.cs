/*
 * Gives a value-autocomplete control a new POST request to autocompletes/get, leaving every other
 * field at its default and reading nothing from the control.
 */
using Demands.Application.Autocompletes;
using SalazkiUIFormBuilder.Autocomplete;
using SalazkiUIFormBuilder.Requests;

namespace Demands.Application.View;

public static class ControlDTOExtensions
{
    public static HttpRequest<TData> InitializeRequest<TData>(this ValueAutocompleteControlDTO<TData> self)
        where TData : IAutocompleteQuery, new()
        => new HttpRequest<TData>
        {
            Method =  "POST",
            Url = "autocompletes/get",
        };
}
