using Demands.Core.Model.Commands;

namespace Demands.Core.Data.DTO.Commands
{
    /// <summary>
    /// Представляет DTO команды, выполненной над документом.
    /// </summary>
    /// <typeparam name="TCommand">Тип команды.</typeparam>
    public abstract class DocumentCommandDataDTO<TCommand> : EntityDataDTO where TCommand : IDocumentCommand
    {
        /// <summary>
        /// Информация о делегировании команды.
        /// </summary>
        public DocumentCommandDelegationDataDTO CommandDelegation { get; set; }
    }
}
