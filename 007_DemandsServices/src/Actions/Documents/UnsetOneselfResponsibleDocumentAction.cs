/*
 * Declares UnsetOneselfResponsibleDocumentAction as a sealed action bound to the plain Document
 * type.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;

namespace Demands.Services.Actions.Documents;

public sealed class UnsetOneselfResponsibleDocumentAction : UnsetOneselfResponsibleDocumentAction<Document>;
