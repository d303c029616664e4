/*
 * Declares the document handler interfaces and the shared base class. The base gives handlers the
 * current user from the user service, a permissive default CanExecute, and draft creation for each
 * typed document. Non-generic callers reach drafts through the explicit interface member, which
 * filters by document type.
 */
using System;
using Demands.Request;
using System.Collections.Generic;
using Demands.Core.Model;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services;

namespace Demands.Application.Requests
{
	public interface IDocumentQueryHandler<in TRequest, out TResult> : IDocumentQueryHandler, IRequestHandler<TRequest>
		where TRequest : IDocumentQueryDTO
	{
	}

	public interface IDocumentQueryHandler : IDocumentRequestHandler
	{
	}

	public interface IDocumentCommandHandler<in TCommand> : IDocumentCommandHandler, IRequestHandler<TCommand>
		where TCommand : IDocumentCommandDTO
	{
	}

	public abstract class DocumentRequestHandler<TDocumentRequestDTO, TDocument>
		: RequestHandler<TDocumentRequestDTO>
		    , IDocumentRequestHandler<TDocumentRequestDTO, TDocument>
		where TDocumentRequestDTO : IDocumentRequestDTO, new()
		where TDocument : Document
	{
		protected readonly IUserService UserService;

		protected DocumentRequestHandler(IUserService userService)
		{
			UserService = userService;
		}

		protected User User => UserService.User;

		protected virtual bool CanExecute(TDocument document, Profile profile)
		{
			return true;
		}

		/// <summary>
		/// A document of another type yields an empty collection rather than an error; the cast
		/// relies on IReadOnlyCollection&lt;T&gt; being covariant for reference-type DTOs.
		/// </summary>
		IReadOnlyCollection<IDocumentRequestDTO> IDocumentRequestHandler.GetDrafts(Document document)
		{
			if (document is not TDocument typedDocument)
			{
				return Array.Empty<IDocumentRequestDTO>();
			}

			return (IReadOnlyCollection<IDocumentRequestDTO>)GetDrafts(typedDocument);
		}

		public abstract IReadOnlyCollection<TDocumentRequestDTO> GetDrafts(TDocument document);
	}
}
