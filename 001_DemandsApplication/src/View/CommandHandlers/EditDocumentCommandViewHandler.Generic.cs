/*
 * Builds, saves and returns the edit-command drafts for a document of type TDocument. To save,
 * SaveDraftAsync sets the operation profile, then loads the document or creates one of the
 * requested type under the DTO's id. It then rebuilds the command from the view DTO and lets
 * OnBeforeSaveCommandAsync correct the approvers. After saving, it returns a freshly built draft.
 * Drafts are built from an edited copy of the document: the copy's edit blank becomes the DTO and
 * keeps the original command id. The copy's other command and query drafts are attached, with send
 * or resend validation added depending on the copy's state. GetBlankAsync further narrows those
 * lists for a document that has not been created yet.
 */
using Solo.Toolbox.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Application.Requests;
using Demands.Application.View.DTO;
using Demands.Application.View.DTO.Command;
using Demands.Application.View.DTO.Command.Documents;
using Demands.Application.View.DTO.Queries;
using Demands.Core;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Organization;
using Demands.Request;
using Demands.Services;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Types;

namespace Demands.Application.View.CommandHandlers
{
    public abstract class EditDocumentCommandViewHandler<TDocument> :
        DocumentCommandViewHandler<EditDocumentCommand, EditDocumentCommandViewDTO, TDocument>,
        IEditDocumentCommandViewHandler
        where TDocument : Document
    {
        /// <summary>
        /// The request name is read once from a new DTO instance, so
        /// FilterRequestsForNonExistingDocument can match queries by name without hard-coding the
        /// string.
        /// </summary>
        private static readonly string DownloadAttachmentRequestName = 
            new DownloadAttachmentQueryViewDTO().RequestName;
        
        private readonly IDocumentTypeProvider documentTypeProvider;
        private readonly DocumentRequestViewService documentRequestViewService;

        protected EditDocumentCommandViewHandler(
            IUserService userService,
            IDocumentService documentService,
            IDocumentTypeProvider documentTypeProvider,
            DocumentRequestViewService documentRequestViewService) :
            base(userService, documentService)
        {
            this.documentTypeProvider = documentTypeProvider;
            this.documentRequestViewService = documentRequestViewService;
        }
        
        /// <summary>
        /// Sealed pass-through: subclasses cannot replace the two-argument draft filling and
        /// customise through the four-argument FillDraft instead.
        /// </summary>
        public sealed override IReadOnlyCollection<EditDocumentCommandViewDTO> GetDrafts(TDocument document) => 
            base.GetDrafts(document);

        protected sealed override void FillDraft(EditDocumentCommandViewDTO draft, EditDocumentCommand command) =>
            base.FillDraft(draft, command);

        protected override async Task<EditDocumentCommandViewDTO> SaveDraftAsync(EditDocumentCommandViewDTO viewDTO)
        {
            // When the client sent a delegation, the receiver's profile id wins over the DTO's own
            // ProfileId, so the draft is saved under the receiver's profile.
            User.SetOperationProfile(viewDTO.CommandDelegation?.ReceiverProfile.Id ?? viewDTO.ProfileId);
            
            // An unknown DocumentId yields null from Get, and a new document of the DTO's type is
            // created under that same id.
            var document = await DocumentService.Get(viewDTO.DocumentId) ?? 
                                await documentTypeProvider.GetType(viewDTO.DocumentType.Id)
                                                          .Let(it => DocumentService.CreateNewDocument(it, User.Profile, viewDTO.DocumentId));

            var command = viewDTO.FromViewDTO<EditDocumentCommand>(document);
            // The stored draft with the incoming command's id, or null on the first save;
            // SingleOrDefault throws if two drafts share the id.
            var existingCommand = (EditDocumentCommand)document.CommandDrafts.SingleOrDefault(x => x.Id == command.Id);
            // Approver corrections must run before SaveDraft so the stored draft already holds the
            // adjusted approver lists.
            await OnBeforeSaveCommandAsync(command, existingCommand);
            await CommandDraftService.SaveDraft(command);
            // The saved command is rebuilt through the edited-copy path, so the client receives
            // recomputed commands, queries and visibility flags rather than its own input.
            return await GetDraftAsync(command);
        }

        /// <summary>
        /// Candidate inner chiefs are computed from the receivers' operation org units and the
        /// chosen employee approvers. A chief outside that set is replaced by the type's default,
        /// wrapped with Order 1, or by null when there is no default. Example: chief appointment id
        /// 5 with candidates 3 and 4 is replaced by the default. Employee approvers are then
        /// cleared when there is no chief or the chief is the current user's own appointment.
        /// </summary>
        protected virtual Task OnBeforeSaveCommandAsync(EditDocumentCommand command, EditDocumentCommand existingCommand)
        {
            var operationOrgUnits = command.Receivers
                                           .Select(x => x.Appointment.OperationOrgUnit)
                                           .ToList();
            var approverAppointments = command.InnerEmployeeApprovers
                                              .Select(x => x.Appointment)
                                              .ToList();
            var innerChiefApprovers = command.Document.Type.GetInnerChiefApprovers(
                User.Profile, operationOrgUnits, approverAppointments);
            
            var innerChiefId = command.InnerChiefApprover?.Appointment.Id;
            
            // A null innerChiefId means no chief was chosen, so no replacement happens here.
            if (innerChiefId.HasValue && innerChiefApprovers.All(x => x.Id != innerChiefId))
                command.InnerChiefApprover = command.Document.Type.GetDefaultInnerChiefApprover(
                                                        User.Profile, operationOrgUnits, approverAppointments)
                                                   ?.With(x => new DocumentApprover { Appointment = x, Order = 1 });
            
            if (command.InnerChiefApprover == null || command.InnerChiefApprover.Appointment == User.Appointment)
                command.InnerEmployeeApprovers.Clear();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Returns null when the user's profile gets no edit blank for the document; otherwise
        /// builds the draft from that blank.
        /// </summary>
        public async Task<EditDocumentCommandViewDTO> GetDraftAsync(Document document)
        {
            var blank = GetEditCommand(document);

            return blank == null
                ? null
                : await GetDraftAsync(blank);
        }

        public async Task<EditDocumentCommandViewDTO> GetBlankAsync(Document document)
        {
            var draft = await GetDraftAsync(document);

            FilterRequestsForNonExistingDocument(draft);

            return draft;
        }

        /// <summary>
        /// Keeps only the send-to-approvement and register commands, matched by their type names as
        /// strings, and only the download-attachment query.
        /// </summary>
        protected virtual void FilterRequestsForNonExistingDocument(EditDocumentCommandViewDTO commandViewDto)
        {
            commandViewDto.Commands = commandViewDto.Commands
                .Where(x => x.Type == nameof(SendToApprovementDocumentCommand) || x.Type == nameof(RegisterDocumentCommand))
                .ToList();
            // Документ не создан, поэтому есть только одна возможная загрузка вложений -
            // загрузка самого документа.
            // Наличие скриптов, кастомных query - внесет коллизии
            // от выполнения не на том документе
            commandViewDto.Queries = commandViewDto.Queries
                                                   .Where(x => x.RequestName == DownloadAttachmentRequestName)
                                                   .ToList();
        }

        private async Task<EditDocumentCommandViewDTO> GetDraftAsync(EditDocumentCommand command)
        {
            var document = command.Document;
            // The edit blank is taken from the edited copy rather than the original, so the draft
            // reflects the pending changes; no blank for the copy means no draft.
            var editedCopy = await command.GetEditedDocumentCopy();
            var editedCopyCommand = GetEditCommand(editedCopy);

            if (editedCopyCommand == null)
                return null;

            var draft = editedCopyCommand.ToViewDTO<EditDocumentCommandViewDTO>();
            // Несмотря на то, что команда создается заново, ей следует присвоить тот же Id.
            // Иначе после обновления 'command-draft' событие 'added' для UI будет означать,
            // что мы добавили новую команду, а не изменили старую.
            // При обновлении страницы в основном потоке полей документа id возвращается как 0, 
            // при этом обновилась команда драфта, и в результате увеличился Id команды, что вызвало ошибку
            draft.Id = command.Id;

            var (commandDrafts, queryDrafts) = await GetCommandsAndQueriesAsync(editedCopy);
            draft.Commands = commandDrafts;
            draft.Queries = queryDrafts;
            // Both the original and the edited copy are cast to TDocument, so a document of
            // another type throws InvalidCastException here.
            FillDraft(draft, editedCopyCommand, (TDocument)document, (TDocument)editedCopy);
            return draft;
        }
        
        /// <summary>
        /// Takes the first edit blank offered for the current user's profile, or null when there is
        /// none.
        /// </summary>
        private EditDocumentCommand GetEditCommand(Document document) => 
            DocumentService.GetCommandsBlanksFor<EditDocumentCommand>(document, User.Profile).FirstOrDefault();

        /// <summary>
        /// Splits the copy's request drafts into commands and queries, skipping edit drafts. Items
        /// that are neither kind are dropped by the switch. Validation results are then attached to
        /// the send or resend command depending on the copy's state.
        /// </summary>
        private async Task<(List<DocumentCommandViewDTO> commandDrafts, List<DocumentQueryViewDTO> queryDrafts)> 
            GetCommandsAndQueriesAsync(Document editedCopy)
        {
            var commandDrafts = new List<DocumentCommandViewDTO>();
            var queryDrafts = new List<DocumentQueryViewDTO>();
            
            var requestDrafts = documentRequestViewService.GetDrafts(editedCopy);
            requestDrafts.ForEach(x =>
            {
                if (x is EditDocumentCommandViewDTO) // Будут ошибки в случае возвращения, например, самого драфта для отката.
                    return;

                switch (x)
                {
                    case DocumentCommandViewDTO commandViewDTO:
                        commandDrafts.Add(commandViewDTO);
                        break;
                    case DocumentQueryViewDTO queryViewDTO:
                        queryDrafts.Add(queryViewDTO);
                        break;
                }
            });
            
            // Blanks for the send action are created with the third argument true, and
            // SingleOrDefault throws if more than one comes back. The validation result, null when
            // valid, is copied onto every command draft of the same CommandType.
            if (editedCopy.State == DocumentState.OnApprovement)
            {
                var sendAction = editedCopy.Type.SendAction;
                var sendCommand = sendAction.CreateBlanks(editedCopy, User.Profile, true).SingleOrDefault();

                if (sendCommand != null)
                {
                    var validationResult = await ValidateAsync(sendAction, sendCommand);
                    commandDrafts
                        .Where(x => x.CommandType == sendAction.CommandType)
                        .ForEach(x => x.ValidationResult = validationResult);
                }
            }

            // Same as above for the resend action; since State holds one value, at most one of the
            // two branches runs.
            if (editedCopy.State == DocumentState.Sent)
            {
                var resendAction = editedCopy.Type.ResendAction;
                var resendCommand = resendAction.CreateBlanks(editedCopy, User.Profile, true).SingleOrDefault();

                if (resendCommand != null)
                {
                    var validationResult = await ValidateAsync(resendAction, resendCommand);
                    commandDrafts
                        .Where(x => x.CommandType == resendAction.CommandType)
                        .ForEach(x => x.ValidationResult = validationResult);
                }
            }

            return (commandDrafts, queryDrafts);
        }

        #region Заполнение значений по умолчанию и вычиление состояния

        /// <summary>
        /// Вычисление состояния связанных с командой элементов формы
        /// </summary>
        protected virtual void FillDraft(EditDocumentCommandViewDTO draft, EditDocumentCommand command,
            TDocument document, TDocument editedCopy)
        {
            // HideInnerApprovement is true when the current user is the inner chief, when inner
            // approval cannot be skipped, or when the user is a top manager. Skipping needs an
            // Outer approvement scope or at least one receiver. Example: a non-Outer scope with no
            // receivers gives canSkipInnerApproving false, so the section is hidden.
            var currentAppointment = command.Profile.Appointment;
            var canSkipInnerApproving = document.Type.ApprovementScope == ApprovementScope.Outer || 
                                        command.Receivers.Any();
            draft.HideInnerApprovement = currentAppointment == command.InnerChiefApprover?.Appointment
                                         || !canSkipInnerApproving 
                                         || currentAppointment.IsTopManager();

            // Не заполняем номер, если есть вложения, так как не будет вложения с описанием.
            // Пример: входящие из Исторического архива при массовом создании.
            if (draft.CustomFields.TryGetValue("attachmentDescriptions", out _))
                draft.CustomFields.Add("canGenerateNumber", false);
        }
        #endregion
        
        /// <summary>
        /// Unlike SaveDraftAsync, the lookup here goes through GetBypassCache.
        /// </summary>
        protected override async Task<TDocument> GetDocumentAsync(EditDocumentCommandViewDTO viewDTO) => 
            await GetOrCreateDocumentAsync(viewDTO);
        
        /// <summary>
        /// Осуществляет фильтрацию согласующих документов
        /// </summary>
        /// <param name="existingCommand">Команда, которая уже находится в документе</param>
        /// <param name="command">Команда с клиента</param>
        /// <param name="appointmentSelector">Делегат, который возвращает согласующего из аргументов</param>
        protected void RemoveChangedAppointmentFromApprovement<T>(EditDocumentCommand command,
            EditDocumentCommand existingCommand, Func<T, Appointment> appointmentSelector) where T : Document, new()
        {
            // Wraps the single appointment in a one-element array and delegates to the collection
            // overload.
            RemoveChangedAppointmentFromApprovement<T>(
                command, 
                existingCommand,
                x => new[] { appointmentSelector(x) });
        }
        
        /// <summary>
        /// Осуществляет фильтрацию согласующих документов
        /// </summary>
        /// <param name="existingCommand">Команда, которая уже находится в документе</param>
        /// <param name="command">Команда с клиента</param>
        /// <param name="appointmentSelector">Делегат, который возвращает согласующих из аргументов</param>
        protected void RemoveChangedAppointmentFromApprovement<T>(EditDocumentCommand command,
            EditDocumentCommand existingCommand, Func<T, IEnumerable<Appointment>> appointmentSelector) where T : Document, new()
        {
            // T serves only as a carrier of CustomFields, so the selector can read the fields
            // through the document type. Without a stored command existingArgs stays null and
            // nothing is removed.
            var existingArgs = existingCommand == null
                ? default 
                : new T 
                {
                    CustomFields = existingCommand.CustomFields
                };

            var args = new T
            {
                CustomFields = command.CustomFields
            };

            // Removes outer approvers that the stored fields selected and the incoming fields no
            // longer select. Example: stored selects A and B, incoming selects B and C, so the
            // approver for A is removed. No approver is added for C. Both selectors run once per
            // outer approver.
            if (existingArgs != null)
                command.OuterApprovers.RemoveAll(x =>
                    appointmentSelector(existingArgs).Contains(x.Appointment) &&
                    !appointmentSelector(args).Contains(x.Appointment));
        }
        
        /// <summary>
        /// Returns the stored document cast to TDocument, or creates a new one of the DTO's type
        /// under the DTO's id.
        /// </summary>
        private async Task<TDocument> GetOrCreateDocumentAsync(EditDocumentCommandViewDTO viewDTO)
        {
            var existingDocument = await DocumentService.GetBypassCache(viewDTO.DocumentId);
            return existingDocument != null 
                ? (TDocument)existingDocument 
                : (TDocument)await documentTypeProvider.GetType(viewDTO.DocumentType.Id)
                                            .Let(it => DocumentService.CreateNewDocument(it, User.Profile, viewDTO.DocumentId));
        }

        /// <summary>
        /// Turns a ValidationException into a DTO carrying its message and linked document data;
        /// null means validation passed, and other exceptions propagate.
        /// </summary>
        internal static async Task<ValidationResultViewDTO> ValidateAsync(IDocumentAction action, IDocumentCommand command)
        {
            try
            {
                await action.ValidateAsync(command);
            }
            catch (ValidationException e)
            {
                return new ValidationResultViewDTO(e.Message)
                {
                    LinkedDocumentId = e.LinkedDocumentId,
                    LinkedDocumentNumber = e.LinkedDocumentNumber?.ToString()
                };
            }

            return null;
        }
    }
}
