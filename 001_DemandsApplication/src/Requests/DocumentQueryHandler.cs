/*
 * Base for read-only requests on one document. ExecuteAsync sets the operation profile and loads
 * the document details by id. It refuses the query when the details are missing, access fails, the
 * document's type id differs from the query's, or CanExecute rejects the current profile. The
 * result then comes from whichever of three chained ExecuteAsync/Execute overloads a subclass
 * overrides. GetDrafts builds a prefilled query for a given document.
 */
using System;
using Demands.Request;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;

namespace Demands.Application.Requests
{
	/// <summary>
	/// Shorthand for handlers that accept any Document, with no narrower document type.
	/// </summary>
	public abstract class DocumentQueryHandler<TDocumentRequestDTO>
		: DocumentQueryHandler<TDocumentRequestDTO, Document>
			where TDocumentRequestDTO : IDocumentQueryDTO, new()
	{
		protected DocumentQueryHandler(IDocumentService documentService, IUserService userService)
			: base(documentService, userService)
		{
		}
	}

	public abstract class DocumentQueryHandler<TDocumentRequestDTO, TDocument>
		: DocumentRequestHandler<TDocumentRequestDTO, TDocument>
		    , IDocumentQueryHandler
		where TDocumentRequestDTO : IDocumentQueryDTO, new()
		where TDocument : Document
	{
		protected readonly IDocumentService DocumentService;

		protected DocumentQueryHandler(IDocumentService documentService, IUserService userService)
			: base(userService)
		{
			DocumentService = documentService;
		}

		protected sealed override object Execute(TDocumentRequestDTO request)
		{
			// Do not allow synchronous methods!
			return base.Execute(request);
		}

		public sealed override async Task<object> ExecuteAsync(TDocumentRequestDTO query, CancellationToken ct)
		{
			User.SetOperationProfile(query.ProfileId);

			var details = await DocumentService.GetDetails(query.DocumentId);
			if (details == null)
			{
				throw new DocumentNotFoundException();
			}

			var document = (TDocument)details.Document;

			document.GetProfileAndEnsureAccess(User);

			// Rejects a query whose DocumentTypeId does not match the loaded document's type, even
			// when the access check succeeded.
			if (document.Type.Id != query.DocumentTypeId)
				throw new InvalidOperationException();

			if (!CanExecute(document, User.Profile))
			{
				throw new ValidationException("Действие недоступно");
			}

			return await ExecuteAsync(query, document, details, ct);
		}

		/// <summary>
		/// This overload passes to the one without details, which passes to the synchronous
		/// Execute, whose default throws NotImplementedException; a subclass overrides whichever
		/// level has the data it needs.
		/// </summary>
		protected virtual Task<object> ExecuteAsync(TDocumentRequestDTO query, TDocument document, DocumentDetails details, CancellationToken ct)
		{
			return ExecuteAsync(query, document, ct);
		}

		protected virtual Task<object> ExecuteAsync(TDocumentRequestDTO query, TDocument document, CancellationToken ct)
		{
			return Execute(query, document).AsTask();
		}

		protected virtual object Execute(TDocumentRequestDTO query, TDocument document)
		{
			throw new System.NotImplementedException();
		}

		public override IReadOnlyCollection<TDocumentRequestDTO> GetDrafts(TDocument document)
		{
			// Picks, from the user's aggregated profile, a profile for which CanExecute holds on
			// this document; null means no draft is offered.
			var profile = document.GetProfile(User.AggregatedProfile, x => CanExecute(document, x));

			if (profile == null)
				return Array.Empty<TDocumentRequestDTO>();

			var draft = new TDocumentRequestDTO
			{
				DocumentId = document.Id,
				DocumentTypeId = document.Type.Id,
				ProfileId = profile.Id
			};

			FillDraft(draft, document, profile);

			return new[] {draft};
		}

		protected virtual void FillDraft(TDocumentRequestDTO draft, TDocument document, Profile profile)
		{
		}
	}
}
