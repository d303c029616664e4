/*
 * Binds DelegateVerificationDocumentAction<TDocument> to the plain Document type and adds no
 * members.
 */
using Demands.Common;
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents
{
	public sealed class DelegateVerificationDocumentAction : DelegateVerificationDocumentAction<Document>
	{
	}
}
