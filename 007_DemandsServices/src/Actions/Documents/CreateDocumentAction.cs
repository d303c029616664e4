/*
 * Creates a new document. CanExecute needs the CreateDocuments permission in the profile context
 * and the document type's consent for this profile. CreateBlanks stamps each base blank with the
 * document's type. ExecuteAsync registers the document in DocumentStorage and sets its author
 * before handing over to the base edit logic.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Data.API;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Profiles;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
	public class CreateDocumentAction : EditBaseDocumentAction<CreateDocumentCommand>
	{

		protected override async Task ExecuteAsync(CreateDocumentCommand args)
		{
			var document = args.Document;
			DocumentStorage.Create(document);
			document.AuthorProfile = args.Profile;
			// Runs after the document is stored and has an author, so the base step sees both.
			await base.ExecuteAsync(args);
		}

		protected override bool CanExecute(Document document, Profile profile, IProfileContext context)
		{
			if (!context.Permissions.Contains(ProfilePermission.CreateDocuments))
			{
				return false;
			}
			if (!document.Type.CanCreateDocument(profile))
			{
				return false;
			}
			return true;
		}

		public override sealed List<CreateDocumentCommand> CreateBlanks(Document document, Profile profile, Demands.Core.Model.DocumentCommandDelegation delegation = null)
		{
			List<CreateDocumentCommand> result = base.CreateBlanks(document, profile, delegation);
			result.ForEach(x => x.DocumentType = document.Type);
			return result;
		}

	}
}
