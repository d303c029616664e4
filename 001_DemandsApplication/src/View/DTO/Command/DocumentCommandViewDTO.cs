/*
 * Defines the shared shape of a command that acts on one document: its identifiers, the acting
 * profile, an optional delegation, a validation result and display settings. The generic subclass
 * fills CommandType and Type from its type argument, so a concrete command DTO only declares its
 * own extra fields.
 */
using Demands.Application.View.DTO.User;
using Demands.Core.Model.Commands;
using Demands.Request;
using System;

namespace Demands.Application.View.DTO.Command
{
    public abstract class DocumentCommandViewDTO : CommandViewDTO,
        IDocumentCommandDTO
    {
        public Guid Id { get; set; }

        public Guid DocumentTypeId { get; set; }

        public Guid DocumentId { get; set; }

        public ProfileViewDTO Profile { get; set; }

        public DocumentCommandDelegationViewDTO CommandDelegation { get; set; }

        public ValidationResultViewDTO ValidationResult { get; set; }

        public string CommandTitle { get; set; }

        public CommandDisplayBehavior DisplayBehavior { get; set; }
        
        public abstract Type CommandType { get; }

        public abstract string Type { get; }
        
        /// <summary>
        /// Null when CommandDelegation is null or has no receiver profile; otherwise it is that
        /// receiver profile's id.
        /// </summary>
        public Guid? DelegationProfileId => CommandDelegation?.ReceiverProfile?.Id;

        protected DocumentCommandViewDTO()
        {
        }
    }

    public abstract class DocumentCommandViewDTO<TCommand> : DocumentCommandViewDTO
        where TCommand : IDocumentCommand
    {
        /// <summary>
        /// Unlike RequestName, which names the DTO class, this names the domain command type
        /// argument without its namespace, e.g. AcceptDocumentCommand for
        /// AcceptDocumentCommandViewDTO.
        /// </summary>
        public override string Type => typeof(TCommand).Name;

        public override Type CommandType => typeof(TCommand);

        protected DocumentCommandViewDTO() : base()
        {
        }
    }
}
