using Demands.Application.Extensions;
using Demands.Application.View.DTO.CommandResult.DocumentLists;
using Demands.Application.View.DTO.Queries;
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.CustomDocuments.Association;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Documents.Access;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.NomenclatureTasks;
using Demands.Core.Model.OrgStructure;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Core.Services.SQLServices.Routing;
using Demands.CustomDocuments.Association;
using Demands.Despatch.Documents.Signatures;
using Demands.Request.Service;
using Demands.Services;
using Demands.Services.DocumentCreation;
using NodaTime;
using Demands.Core;
using Demands.Core.Common.Entity;
using Demands.Core.Common.Entity.Versions;
using Demands.Core.Model.Ais;
using Demands.Core.Model.Commands;
using Demands.Core.Model.FormProviders;
using Demands.Core.Model.FormProviders.Document;
using Demands.Core.Model.Folders;
using Demands.Core.Model.Metadata;
using Demands.Core.Model.Nomenclature;
using Demands.Core.Model.Notifications;
using Demands.Core.Model.OrgStructure.Linq;
using Demands.Core.Model.Person;
using Demands.Core.Model.Routing;
using Demands.Core.Model.Solstyce;
using Demands.Core.Routing;
using Demands.Core.Routing.Reference;
using Demands.Core.Services.SQLServices.OrgStructure;
using Demands.Core.Services.SQLServices.Signatures;
using Demands.Despatch.Documents;
using Demands.Despatch.Services.Signatures;
using Demands.Nomenclature.Extensions;
using Demands.Request;
using Demands.Request.DTO.Requests;
using Demands.Request.Model;
using Demands.Security.Model;
using Demands.Services.Directives;
using Demands.Services.External.Model.DocumentationCenter;
using Demands.Services.External.Model.MainPage;
using Demands.Services.External.Services;
using Demands.Services.NomenclatureTasks;
using Demands.Services.Signatures;
using IDocumentService = Demands.Services.IDocumentService;
using INomenclatureService = Demands.Services.INomenclatureService;
using Person = Demands.Core.Model.Person.Person;
using ReferenceId = Demands.Core.Model.ReferenceId;
using Demands.Core.Extensions;
using Demands.Core.Services;

namespace Demands.Application.View.QueryHandlers
{
	/// <summary>
	/// Returns the editable draft of a document. Execution is refused once the document is signed.
	/// </summary>
	public class GetEditBlankDocumentQueryViewHandler : DocumentQueryViewHandler<GetEditBlankQueryViewDTO, Document>
	{
		private readonly DocumentRequestViewService _requestViewService;

		/// <summary>
		/// Only the Signed state blocks editing. Every other state, including intermediate ones,
		/// allows the draft to be fetched.
		/// </summary>
		protected override bool CanExecute(Document document, Profile profile)
		{
			return !document.State.In(DocumentState.Signed);
		}

		/// <summary>
		/// The draft comes straight from the request view service with no further shaping, so its
		/// type is whatever GetEditDraftAsync returns.
		/// </summary>
		protected override async Task<object> ExecuteAsync(GetEditBlankQueryViewDTO query, Document document, CancellationToken ct)
		{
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
