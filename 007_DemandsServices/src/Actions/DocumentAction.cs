/*
 * Defines the pipeline for document actions. A caller asks CanExecute, builds blank commands
 * through IDocumentAction.CreateBlanks, then runs ValidateAsync and ExecuteAsync with a filled
 * command. The untyped base works on any Document and adds delegation: a profile may act through
 * the profiles that granted it TCommand, and blanks are also produced for unsigned empowerment
 * entries. The typed subclass narrows the document to TDocument. It seals the base hooks and
 * routes them to overloads that take the typed document, so subclasses override only those.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Demands.Core.Model;
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Core.Model.Signatures;
using Demands.Services.Exceptions;
using Demands.Services.Extensions;
using Demands.Services.Profiles;
using Demands.Services.Triggers;

namespace Demands.Services.Actions
{
    public abstract class DocumentAction<TCommand, TDocument> : DocumentAction<TCommand>
        where TCommand : DocumentCommand, new()
        where TDocument : Document
    {
        /// <summary>
        /// A document of another type gives false rather than an exception, so the action is simply
        /// not offered for it.
        /// </summary>
        protected override sealed bool CanExecute(Document document, Profile profile, IProfileContext context)
        {
            return document is TDocument d && CanExecute(d, profile, context);
        }

        protected virtual bool CanExecute(TDocument document, Profile profile, IProfileContext context)
        {
            return true;
        }

        /// <summary>
        /// Unlike CanExecute, a document of another type is a validation error here.
        /// </summary>
        protected override sealed Task ValidateAsync(TCommand args)
        {
            if (args.Document is TDocument d)
            {
                return ValidateAsync(args, d);
            }

            throw new ValidationException("Неверный тип документа");
        }

        protected override sealed void Validate(TCommand args)
        {
            if (args.Document is TDocument d)
            {
                Validate(args, d);
                return;
            }

            throw new ValidationException("Неверный тип документа");
        }

        /// <summary>
        /// Default chain: base.ValidateAsync calls Validate(args), which dispatches to the sealed
        /// override above and then to Validate(args, document). So a subclass that overrides only
        /// the sync overload is still validated on the async path.
        /// </summary>
        protected virtual Task ValidateAsync(TCommand args, TDocument document)
        {
            return base.ValidateAsync(args);
        }

        protected virtual void Validate(TCommand args, TDocument document)
        {
            base.Validate(args);
        }

        protected sealed override Task ExecuteAsync(TCommand args)
        {
            // Direct cast with no type test: without a prior ValidateAsync, a document that is not
            // TDocument throws InvalidCastException here.
            return ExecuteAsync(args, (TDocument) args.Document);
        }

        protected override sealed void Execute(TCommand args)
        {
            Execute(args, (TDocument) args.Document);
        }

        /// <summary>
        /// As with validation, base.ExecuteAsync calls Execute(args), which reaches Execute(args,
        /// document), so overriding only the sync form is enough.
        /// </summary>
        protected virtual Task ExecuteAsync(TCommand args, TDocument document)
        {
            return base.ExecuteAsync(args);
        }

        protected virtual void Execute(TCommand args, TDocument document)
        {
            base.Execute(args);
        }

        public sealed override List<TCommand> CreateBlanks(Document document, Profile profile,
            DocumentCommandDelegation delegation = null)
        {
            // Same unchecked cast. IDocumentAction.CreateBlanks skips the CanExecute type check
            // when executableOnly is false, so a non-TDocument document throws
            // InvalidCastException here.
            return CreateBlanks((TDocument) document, profile, delegation);
        }

        /// <summary>
        /// Sealed and empty. The typed CreateBlanks calls FillBlank(command, document), whose
        /// default lands here and does nothing, so subclasses fill blanks through the two-argument
        /// overload.
        /// </summary>
        protected sealed override void FillBlank(TCommand command)
        {
        }

        protected virtual List<TCommand> CreateBlanks(TDocument document, Profile profile,
            DocumentCommandDelegation delegation = null)
        {
            // Builds exactly one blank; delegation is null for the caller's own blank.
            var command = new TCommand {Document = document, Profile = profile, CommandDelegation = delegation};

            FillBlank(command, document);

            return new List<TCommand> {command};
        }

        protected virtual void FillBlank(TCommand command, TDocument document)
        {
            FillBlank(command);
        }
    }

    /// <summary>
    /// Untyped base: it handles the delegation checks and blank enumeration for one command type,
    /// and its Validate and Execute hooks are empty by default.
    /// </summary>
    public abstract class DocumentAction<TCommand> : IDocumentAction, IDocumentActionOrTrigger
        where TCommand : DocumentCommand, new()
    {
        public System.Type CommandType => typeof(TCommand);

        /// <summary>
        /// Checks the profile itself first, then each profile that delegated TCommand to it, and
        /// one success is enough. For example, a profile failing its own check but holding a
        /// delegation from a profile that passes returns true.
        /// </summary>
        public bool CanExecute(Document document, Profile profile)
        {
            var context = ProfileContexts.For(profile);

            if (CanExecute(document, profile, context))
            {
                return true;
            }

            return document.GetDelegationGranterProfiles<TCommand>(profile).Any(x =>
            {
                return CanExecute(document, x, ProfileContexts.For(x));
            });
        }

        protected virtual bool CanExecute(Document document, Profile profile, IProfileContext context)
        {
            return true;
        }

        /// <summary>
        /// When the command carries a delegation, the acting profile must be among the granters of
        /// TCommand to the delegation's receiver. Otherwise a ValidationException naming both
        /// employees is thrown before any subclass validation runs. The cast to TCommand throws
        /// InvalidCastException for another command type.
        /// </summary>
        public async Task ValidateAsync(IDocumentCommand args)
        {
            if (args.CommandDelegation != null && args.Document.GetDelegationGranterProfiles<TCommand>(args.CommandDelegation.ReceiverProfile)
                    .All(p => p.Id != args.Profile.Id))
            {
                var receiver = args.CommandDelegation.ReceiverProfile.Employee;
                var sender = args.Profile.Employee;

                throw new ValidationException($"{receiver} не делегировал команду {sender}");
            }

            await ValidateAsync((TCommand) args);
        }

        /// <summary>
        /// The default async path just runs the sync Validate and completes.
        /// </summary>
        protected virtual Task ValidateAsync(TCommand args)
        {
            Validate(args);
            return Task.CompletedTask;
        }

        protected virtual void Validate(TCommand args)
        {
            
        }

        public async Task ExecuteAsync(IDocumentCommand args)
        {
            await ExecuteAsync((TCommand) args);
        }

        protected virtual Task ExecuteAsync(TCommand args)
        {
            Execute(args);
            return Task.CompletedTask;
        }

        protected virtual void Execute(TCommand args)
        {
        }

        public virtual List<TCommand> CreateBlanks(Document document, Profile profile, DocumentCommandDelegation delegation = null)
        {
            var command = new TCommand {Document = document, Profile = profile, CommandDelegation = delegation};

            FillBlank(command);

            return new List<TCommand> {command};
        }

        /// <summary>
        /// Collects every blank the profile may see. That is its own blank, unless executableOnly
        /// is set and CanExecute fails, plus the blanks for each unsigned empowerment entry from
        /// which one of the employee's profiles can take a TCommand delegation.
        /// </summary>
        List<DocumentCommand> IDocumentAction.CreateBlanks(Document document, Profile profile, bool executableOnly)
        {
            var result = new List<DocumentCommand>();

            // All profiles of the same employee are tried, so a delegation reachable through
            // another of the employee's profiles still yields a blank.
            var allProfiles = Profiles.Profiles.For(profile.Employee);
            var context = ProfileContexts.For(profile);

            if (!executableOnly || CanExecute(document, profile, context))
            {
                result.AddRange(CreateBlanks(document, profile));
            }

            foreach (var es in document.Empowerment.Where(x => !x.IsSigned()))
            {
                DocumentCommandDelegation delegation = null;

                // The first profile producing a delegation wins, and later profiles are not tried.
                foreach (var p in allProfiles)
                {
                    delegation = es.CreateDelegationIfPossible<TCommand>(p);
                    if (delegation != null)
                    {
                        break;
                    }
                }

                if (delegation == null)
                {
                    continue;
                }

                // Delegated blanks are issued in the name of the empowerment sender, built as a
                // personal profile. With executableOnly they are checked against that profile, not
                // the caller.
                var sp = Profile.CreatePersonal(es.Sender.Employee, es.Sender);
                var spc = ProfileContexts.For(sp);

                if (executableOnly && !CanExecute(document, sp, spc))
                {
                    continue;
                }

                var blanks = CreateBlanks(document, sp, delegation);
                result.AddRange(blanks);
            }

            return result;
        }

        protected virtual void FillBlank(TCommand command)
        {
        }
    }

    /// <summary>
    /// Declares no members and behaves exactly like DocumentAction&lt;TCommand, TDocument&gt;.
    /// </summary>
    public abstract class RevertDocumentAction<TCommand, TDocument> : DocumentAction<TCommand, TDocument>
        where TCommand : DocumentCommand, new()
        where TDocument : Document
    {
        
    }
}
