/*
 * Base for commands that act on one document. ExecuteAsync sets the user's operation profile from
 * the DTO, refuses a DTO object that has already run, loads the document by its id, checks the
 * user's access and hands the DTO and document to the subclass's ExecuteAsync, then returns null.
 * Draft saving follows the same path: load the document, then call the subclass's SaveDraftAsync.
 */
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Demands.Core.Model.Documents;
using Demands.Request;
using Demands.Services;
using Demands.Services.Extensions;
using Demands.Core;

namespace Demands.Application.Requests
{
	public abstract class DocumentCommandHandler<TDocumentCommandDTO, TDocument>
		: DocumentRequestHandler<TDocumentCommandDTO, TDocument>
		    , IDocumentCommandHandler
		where TDocumentCommandDTO : IDocumentCommandDTO, new()
		where TDocument : Document
	{
		protected readonly IDocumentService DocumentService;

		protected DocumentCommandHandler(IUserService userService, IDocumentService documentService)
			: base(userService)
		{
			DocumentService = documentService;
		}

		protected IDocumentCommandDraftService CommandDraftService => Service<IDocumentCommandDraftService>.GetInstance();

		/// <summary>
		/// Keys are held weakly and compared by reference, so each DTO object is accepted once and
		/// its entry disappears with the object; nothing here removes entries.
		/// </summary>
		private static readonly ConditionalWeakTable<object, object> TakenViewDTOs = new();

		/// <summary>
		/// A command DTO runs once: a second run of the same DTO object (a pipeline step calling next
		/// twice, a request object sent again) is refused.
		/// </summary>
		protected static void TakeViewDTOLock(TDocumentCommandDTO commandDTO)
		{
			if (!TakenViewDTOs.TryAdd(commandDTO, commandDTO))
				throw new InvalidOperationException("Команда уже выполняется");
		}


		protected virtual async Task<TDocumentCommandDTO> SaveDraftAsync(TDocumentCommandDTO commandDTO)
		{
			var document = (TDocument)await DocumentService.GetDocument(commandDTO.DocumentId);

			return await SaveDraftAsync(commandDTO, document);
		}

		protected sealed override object Execute(TDocumentCommandDTO request)
		{
			// Do not allow synchronous methods!
			return base.Execute(request);
		}

		public sealed override async Task<object> ExecuteAsync(TDocumentCommandDTO commandDTO, CancellationToken ct)
		{
			User.SetOperationProfile(commandDTO.ProfileId);

			// The lock is taken before the document is loaded, so a DTO whose load or access check
			// then throws is still marked as run.
			TakeViewDTOLock(commandDTO);

			var document = await GetDocumentAsync(commandDTO);

			// As for queries: only a user with access to the document runs a command on it.
			document.GetProfileAndEnsureAccess(User);

			await ExecuteAsync(commandDTO, document, ct);

			return null;
		}

		protected virtual async Task<TDocument> GetDocumentAsync(TDocumentCommandDTO commandViewDTO)
		{
			return (TDocument)await DocumentService.GetDocument(commandViewDTO.DocumentId);
		}

		/// <summary>
		/// Non-generic entry point reached through the interface; the cast throws
		/// InvalidCastException when given a DTO of another command type.
		/// </summary>
		async Task<IDocumentCommandDTO> IDocumentCommandHandler.SaveDraftAsync(IDocumentCommandDTO commandDTO)
		{
			return await SaveDraftAsync((TDocumentCommandDTO)commandDTO);
		}

		protected abstract Task<TDocumentCommandDTO> SaveDraftAsync(TDocumentCommandDTO commandDTO, TDocument document);

		protected abstract Task ExecuteAsync(TDocumentCommandDTO viewDTO, TDocument document, CancellationToken ct);
	}
}
