/*
 * Common shape of every document command: the target document, the acting profile and the command
 * delegation. Only the history item is settable, so it can be attached after the command is built.
 */
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands;

public interface IDocumentCommand
{
    DocumentCommandDelegation CommandDelegation { get; }

    Document Document { get; }

    DocumentHistoryItem HistoryItem { get; set; }

    Profile Profile { get; }
}
