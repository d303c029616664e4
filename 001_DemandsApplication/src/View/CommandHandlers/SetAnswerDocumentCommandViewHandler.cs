/*
 * Records another document as the answer to the target document. The answer is reloaded by id
 * inside a transaction keyed on the answer's id, bypassing the cache, so the command receives the
 * answer's current state.
 */
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Services;
using Demands.Services.Exceptions;
using System.ComponentModel.DataAnnotations;

namespace Demands.Application.View.CommandHandlers
{
    public class SetAnswerDocumentCommandViewHandler : DocumentCommandViewHandler<SetAnswerDocumentCommand, SetAnswerDocumentCommandViewDTO>
    {
        protected override async Task ExecuteAsync(SetAnswerDocumentCommandViewDTO viewDTO, Document document, CancellationToken ct)
        {
            var setAnswerCommand = viewDTO.FromViewDTO<SetAnswerDocumentCommand>(document);

            await DocumentService.ExecuteTransaction(viewDTO.Answer.Id, async () =>
            {
                var answer = await DocumentService.GetBypassCache(viewDTO.Answer.Id);
                if (answer == null)
                {
                    // A missing answer aborts the transaction with DocumentNotFoundException
                    // before any command runs.
                    throw new DocumentNotFoundException();
                }

                setAnswerCommand.Answer = answer;
                await DocumentService.ExecuteCommand(setAnswerCommand);
                // The lambda returns the answer document, the same shape as the set-request
                // transaction in the save handler.
                return answer;
            });
        }

        public SetAnswerDocumentCommandViewHandler(IUserService userService, IDocumentService documentService) : base(userService, documentService)
        {
        }
    }
}
