/*
 * Replaces the search with the inner chief approvers that the document type works out. It uses the
 * user's pending edit draft if one exists, otherwise the saved document. Results are filtered by
 * full name and scored the same way as the base search.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Threading;

using Demands.Common;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Services;
using Demands.Services.Extensions;

namespace Demands.Application.Autocompletes.Appointments;

public class DocumentInnerChiefApproverAutocompleteQuery : AppointmentAutocompleteQuery
{
	public Guid DocumentId { get; set; }
	
	private static IDocumentService DocumentService => Service<IDocumentService>.GetInstance();

	protected override async Task<List<AutocompleteItem<Appointment>>> GetSourceItemsAsync(CancellationToken ct)
	{
		var document = await DocumentService.Get(DocumentId);
		// Only the first edit draft for this profile is used; approvers then follow the unsaved
		// edits rather than the stored document.
		var draft = document.GetCommandDrafts<EditDocumentCommand>(Profile).FirstOrDefault();
		var result = (draft == null ? document.Type.GetInnerChiefApprovers(document) :
				document.Type.GetInnerChiefApprovers(draft))
			.Where(x => Term == null || x.Employee.MatchesByFullName(Term)).Select(x => x.ToAutocompleteItem()).ToList();
		if (!Term.IsNullOrWhiteSpace())
		{
			var termParts = Term.Split(new[] { " ", ",", "." }, StringSplitOptions.RemoveEmptyEntries)
				.Union(Term).Select(x => x.ToLowerInvariant()).ToHashSet();
			result.ForEach(x => x.RelevanceScore += GetRelevanceScore(x.Title, x.Subtitle, termParts));
		}
		return result;
	}
}
