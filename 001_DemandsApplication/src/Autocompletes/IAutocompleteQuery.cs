/*
 * A request DTO that carries its own autocomplete logic and returns its result asynchronously.
 */
using System.Threading;
using System.Threading.Tasks;
using Demands.Application.View.DTO;
using Demands.Request;

namespace Demands.Application.Autocompletes
{
    public interface IAutocompleteQuery : IRequestDTO
    {
        Task<AutocompleteQueryResult> Execute(CancellationToken ct);
    }
}
