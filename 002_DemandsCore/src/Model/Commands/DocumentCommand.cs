/*
 * Base for the document commands below: it carries the target document, a history item, the acting
 * profile and, when the command was delegated, the delegation it came through.
 */
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;

namespace Demands.Core.Model.Commands
{
    public class DocumentCommand : Entity, IDocumentCommand
    {
        public Document Document { get; set; }

        public DocumentHistoryItem HistoryItem { get; set; }

        public Profile Profile { get; set; }

        /// <summary>
        /// Делегированная от другого пользоватя команда
        /// </summary>
        public DocumentCommandDelegation CommandDelegation { get; set; }
    }
}
