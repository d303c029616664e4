/*
 * Binds the self-controller assignment action to plain Document through a sealed, empty subclass.
 */
using Demands.Core.Model;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using Demands.Services.Exceptions;
using Demands.Services.Profiles;

namespace Demands.Services.Actions.Documents;

public sealed class SetOneselfControllerDocumentAction : SetOneselfControllerDocumentAction<Document>
{
}
