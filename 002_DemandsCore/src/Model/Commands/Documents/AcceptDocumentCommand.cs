using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Signatures;
using System.Collections.Generic;

namespace Demands.Core.Model.Commands.Documents
{
    /// <summary>
    /// This command approves a slot and can both start further approvement and implementation and
    /// end the current approvement.
    /// </summary>
    public sealed class AcceptDocumentCommand : DocumentCommand, 
        IApprovementCommand, 
        IStartApprovementCommand, 
        IStartImplementationCommand, 
        IEndApprovementCommand
    {
        /// <summary>
        /// The started-slot lists start empty, so the code that fills them can add to them without
        /// checking for null.
        /// </summary>
        public AcceptDocumentCommand() : base()
        {
            this.StartedApprovementSlots = new List<ApprovementSlot>();
            this.StartedImplementationSlots = new List<ImplementationSlot>();
        }

        /// <inheritdoc />
        public ApprovementSlot Slot { get; set; }

        /// <summary>
        /// Бланк со списком кнопок, отображаемых при утверждении документа.
        /// </summary>
        public ScratchList ScratchList { get; set; }

        /// <summary>
        /// Текст замечаний при отправке на доработку.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// Носитель прав подписи документа.
        /// </summary>
        public Procuration Procuration { get; set; }

        /// <summary>
        /// Значение ЭП на результат ознакомления.
        /// </summary>
        public string DigitalSignature { get; set; }

        /// <summary>
        /// Серийный номер электронной подписи.
        /// </summary>
        public string DigitalSerialNumber { get; set; }

        /// <summary>
        /// GUID подписанного файла на результат ознакомления.
        /// </summary>
        public System.Guid? DigitallySignedFileId { get; set; }

        /// <summary>
        /// Approvement slots started as a result of this acceptance.
        /// </summary>
        public List<ApprovementSlot> StartedApprovementSlots { get; set; }

        /// <summary>
        /// Implementation slots started as a result of this acceptance.
        /// </summary>
        public List<ImplementationSlot> StartedImplementationSlots { get; set; }
    }
}
