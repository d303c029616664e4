/*
 * A generic data base for any command derived from SetImplementationBaseDocumentCommand, holding
 * implementors and implementation tasks. The concrete SetImplementationDocumentCommandDataDTO
 * binds it to SetImplementationDocumentCommand.
 */
using Demands.Common;
using Demands.Core.Model.Commands.Documents;
using System.Collections.Generic;

namespace Demands.Core.Data.DTO.Commands.Documents
{
    public class SetImplementationBaseDocumentCommandDataDTO<TCommand> : DocumentCommandDataDTO<TCommand> where TCommand : SetImplementationBaseDocumentCommand
    {
        #region " Properties "

        /// <summary>
        /// Property initializers create both lists empty on construction, so subclasses get them
        /// without needing their own constructor.
        /// </summary>
        public List<DocumentImplementorDataDTO> Implementors { get; set; } = new List<DocumentImplementorDataDTO>();

        public List<ImplementationTaskDataDTO> ImplementationTasks { get; set; } = new List<ImplementationTaskDataDTO>();
        #endregion
    }

    /// <summary>
    /// Adds nothing beyond fixing the type parameter.
    /// </summary>
    public class SetImplementationDocumentCommandDataDTO : SetImplementationBaseDocumentCommandDataDTO<SetImplementationDocumentCommand>
    { }
}
