using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Signatures;
using System;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{

    /// <summary>
    /// Shared field set for creating and editing a document. The collections are initialised empty,
    /// so a new command never holds null lists.
    /// </summary>
    public abstract class EditBaseDocumentCommand : DocumentCommand, IHaveCustomFields
    {
        public string Title { get; set; }
        
        public string Text { get; set; }

        /// <summary>
        /// A null deadline means no deadline is given.
        /// </summary>
        public DateTime? Deadline { get; set; }

        /// <summary>
        /// Тип документа.
        /// </summary>
        public DocumentType DocumentType { get; set; }

        /// <summary>
        /// Целевой процесс в котором будет обрабатываться документ.
        /// </summary>
        DocumentType IHaveCustomFields.Type => this.DocumentType;

        /// <summary>
        /// Вложения, добавленные к документу.
        /// </summary>
        public List<Attachment> Attachments { get; set; } = new List<Attachment>();

        /// <summary>
        /// Уровень доступа к документу.
        /// </summary>
        public DocumentAccessBehavior AccessBehavior { get; set; }

        /// <summary>
        /// Уровень конфиденциальности документа.
        /// </summary>
        public SecurityClassification SecurityClassification { get; set; }

        /// <summary>
        /// Инициатор документа внутри Компании.
        /// </summary>
        public DocumentApprover InnerChiefApprover { get; set; }

        /// <summary>
        /// Список инициаторов внутри Компании.
        /// </summary>
        public List<DocumentApprover> InnerEmployeeApprovers { get; set; } = new List<DocumentApprover>();

        /// <summary>
        /// Список инициаторов вне Компании.
        /// </summary>
        public List<DocumentApprover> OuterApprovers { get; set; } = new List<DocumentApprover>();

        /// <summary>
        /// Список согласующих.
        /// </summary>
        public List<DocumentApprover> Receivers { get; set; } = new List<DocumentApprover>();

        /// <summary>
        /// Утверждающий.
        /// </summary>
        public DocumentApprover Ratifier { get; set; }

        /// <summary>
        /// Список исполнителей.
        /// </summary>
        public List<DocumentImplementor> Implementors { get; set; } = new List<DocumentImplementor>();

        /// <summary>
        /// Значения дополнительных полей.
        /// </summary>
        public Dictionary<string, object> CustomFields { get; set; } = new Dictionary<string, object>();

        /// <summary>
        /// The acquaintance distribution starts as a new instance rather than null.
        /// </summary>
        public AcquaintanceDistribution AcquaintanceDistribution { get; set; } = new AcquaintanceDistribution();

        /// <summary>
        /// Запрос, к которому привязан документ.
        /// </summary>
        public DocumentInfo Request { get; set; }
    }
}
