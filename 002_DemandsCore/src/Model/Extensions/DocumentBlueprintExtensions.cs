/*
 * Turns a document draft into a command that edits an existing document, and copies drafts.
 * ToEditCommand copies the draft's content fields onto a new command, taking the document type
 * from the target document rather than the draft, while DeepClone builds an independent copy by
 * converting through the data layer.
 */
using Demands.Core.Data.Extensions;
using Demands.Core.Model.Commands.Documents;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Profiles;
using System;

namespace Demands.Core.Model.Extensions
{
    /// <summary>
    /// Методы-расширения черновика и документа
    /// </summary>
    public static class DocumentBlueprintExtensions
    {
        /// <summary>
        /// Конвертация черновика в команду изменения документа
        /// </summary>
        /// <param name="self">Черновик</param>
        /// <param name="document">Документ</param>
        /// <param name="profile">Заместитель инициатора</param>
        /// <returns>Команда изменения документа</returns>
        public static EditDocumentCommand ToEditCommand(this DocumentBlueprint self, Document document, Profile profile)
        {
            // Each call gets a fresh Guid, so converting the same draft twice yields two distinct
            // commands. A draft with no AccessBehavior falls back to Manual, so the command always
            // carries a value.
            return new EditDocumentCommand
            {
                Id = Guid.NewGuid(),
                Profile = profile,
                Document = document,
                DocumentType = document.Type,
                Text = self.Text,
                Attachments = self.Attachments,
                Deadline = self.Deadline,
                Implementors = self.Implementors,
                Ratifier = self.Ratifier,
                Receivers = self.Receivers,
                Request = self.Request,
                Title = self.Title,
                AccessBehavior = self.AccessBehavior ?? DocumentAccessBehavior.Manual,
                AcquaintanceDistribution = self.AcquaintanceDistribution,
                CustomFields = self.CustomFields,
                OuterApprovers = self.OuterApprovers,
                SecurityClassification = self.SecurityClassification,
                InnerChiefApprover = self.InnerChiefApprover,
                InnerEmployeeApprovers = self.InnerEmployeeApprovers
            };
        }

        /// <summary>
        /// Глубокое копирование черновика
        /// </summary>
        /// <param name="self">Черновик</param>
        /// <returns>Черновик</returns>
        public static DocumentBlueprint DeepClone(this DocumentBlueprint self)
        {
            // The copy is made by converting the draft to its data DTO and back, so the clone
            // holds only what that round trip carries.
            return self.ToDataDTO().FromDataDTO();
        }
    }
}
