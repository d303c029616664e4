using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using System;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// Команда редактирования слота исполнения документа.
    /// </summary>
    public class EditImplementationSlotDocumentCommand : DocumentCommand
    {
        /// <summary>
        /// Only Attachments is initialised here, so Slot and BeforeEditSlot stay null until they
        /// are assigned.
        /// </summary>
        public EditImplementationSlotDocumentCommand() : base()
        {
            this.Attachments = new List<Attachment>();
        }

        /// <summary>
        /// Редактируемый слот.
        /// </summary>
        public ImplementationSlot Slot { get; set; }

        /// <summary>
        /// Новый исполнитель.
        /// </summary>
        public Appointment Implementor { get; set; }

        /// <summary>
        /// Новый текст системного поручения.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Новый заголовок.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Новый срок.
        /// </summary>
        public DateTime? Deadline { get; set; }

        /// <summary>
        /// Вложения, добавленные к незавершенному поручению.
        /// </summary>
        public List<Attachment> Attachments { get; set; }

        /// <summary>
        /// Контрольный слот.
        /// </summary>
        public ImplementationSlot BeforeEditSlot { get; set; }

        /// <summary>
        /// переменная для сбора смены ответственного по поручению
        /// </summary>
        public bool ImplementorWasChanged
        {
            get
            {
                // True only when both slots are present and their owners differ. If either slot is
                // null, this returns false. Owner is compared with ==, so the result depends on
                // how that type defines equality.
                return BeforeEditSlot == null || Slot == null || BeforeEditSlot.Owner == Slot.Owner ? false : true;
            }
        }
    }
}
