/*
 * Turns document info into its view DTO for the non-generic document lookup.
 */
using Demands.Application.View.DTO;
using Demands.Core.Model;

namespace Demands.Application.Autocompletes.Documents;

public abstract class DocumentAutocompleteQuery : DocumentAutocompleteQuery<DocumentInfo>
{
	protected override object Convert(DocumentInfo entity) => entity.ToViewDTO();
}
