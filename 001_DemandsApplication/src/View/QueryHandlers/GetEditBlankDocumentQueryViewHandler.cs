/*
 * Answers the edit-blank query for a document by returning the edit draft produced by
 * DocumentRequestViewService, after CanExecute has refused documents that are already signed.
 */
using Demands.Application.Extensions;
using Demands.Application.View.DTO.Queries;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services;
using NodaTime;
using Demands.Core;
using Demands.Core.Model.Commands;
using Demands.Request;
using IDocumentService = Demands.Services.IDocumentService;

namespace Demands.Application.View.QueryHandlers
{
	public class GetEditBlankDocumentQueryViewHandler : DocumentQueryViewHandler<GetEditBlankQueryViewDTO, Document>
	{
		private readonly DocumentRequestViewService _requestViewService;

		/// <summary>
		/// Signed is the only state rejected here, so every other document state allows the edit
		/// draft.
		/// </summary>
		protected override bool CanExecute(Document document, Profile profile)
		{
			return !document.State.In(DocumentState.Signed);
		}

		protected override async Task<object> ExecuteAsync(GetEditBlankQueryViewDTO query, Document document, CancellationToken ct)
		{
			// The awaited draft is returned boxed as object, exactly as GetEditDraftAsync produced
			// it.
			return await _requestViewService.GetEditDraftAsync(document);
		}

		public GetEditBlankDocumentQueryViewHandler(
			IDocumentService documentService,
			IUserService userService,
			DocumentRequestViewService requestViewService)
			: base(documentService, userService)
		{
			_requestViewService = requestViewService;
		}
	}
}
