/*
 * Contract for an action on a document. It reports whether a profile may run it on a given
 * document, validates and executes a command asynchronously, and builds blank commands for a
 * document and profile. By default only the executable blanks are built. CommandType names the
 * command type the action works with.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Demands.Core.Model.Commands;

public interface IDocumentAction : IDocumentActionOrTrigger
{
    Type CommandType { get; }
    bool CanExecute(Document document, Profile profile);

    Task ValidateAsync(IDocumentCommand args);
    Task ExecuteAsync(IDocumentCommand args);

    List<DocumentCommand> CreateBlanks(Document document, Profile profile, bool executableOnly = true);
}
