/*
 * Generic base triggers that adapt untyped IDocumentCommand calls to typed handlers. CanExecute
 * filters by command type, and in the two-type variant also by document type, before a subclass's
 * own check. The interface Execute casts and calls ExecuteAsync, whose default runs the
 * synchronous Execute and returns a completed task. The two-type variant seals the one-argument
 * overloads so subclasses work through the (args, document) forms.
 */
using Demands.Core.Model.Commands;
using Demands.Core.Model.Documents;
using Demands.Services.Triggers.Documents;

namespace Demands.Services.Triggers
{
    public abstract class DocumentTrigger<TCommand> : ISubscribableDocumentTrigger where TCommand : class, IDocumentCommand
    {
        public abstract void Subscribe(IDocumentTriggerSubscriptionBuilder builder);

        public virtual int Order => 0;

        public virtual bool CanExecute(IDocumentCommand args)
        {
            return args is TCommand a && CanExecute(a);
        }

        public virtual bool CanExecute(TCommand args)
        {
            return true;
        }

        async Task IDocumentTrigger.Execute(IDocumentCommand args)
        {
            // The hard cast throws if args is not TCommand, so CanExecute must gate this call.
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
    }

    /// <remarks>
    /// Используйте этот класс, если документ необходим не нужен или как класс документа можно указать
    /// Document (этот класс находится в Demands.Core)
    /// </remarks>
    public abstract class DocumentTrigger<TCommand, TDocument> : DocumentTrigger<TCommand> where TCommand : class, IDocumentCommand where TDocument : Document
    {
        /// <summary>
        /// Sealed with the same body so subclasses cannot skip the document type check below.
        /// </summary>
        public sealed override bool CanExecute(IDocumentCommand args)
        {
            return args is TCommand a && CanExecute(a);
        }

        public sealed override bool CanExecute(TCommand args)
        {
            // A command whose document is not a TDocument, including a null document, is rejected.
            return args.Document is TDocument document && CanExecute(args, document);
        }

        protected virtual bool CanExecute(TCommand args, TDocument document)
        {
            return true;
        }

        protected override async Task ExecuteAsync(TCommand args)
        {
            // The cast throws for a document of another type; CanExecute(TCommand) is what rules
            // that out.
            await ExecuteAsync(args, (TDocument) args.Document);
        }

        /// <summary>
        /// Sealed and empty, so the one-argument synchronous path does nothing here; work belongs
        /// in the two-argument overloads.
        /// </summary>
        protected sealed override void Execute(TCommand args)
        {
        }

        protected virtual Task ExecuteAsync(TCommand args, TDocument document)
        {
            Execute(args, document);
            return Task.CompletedTask;
        }

        protected virtual void Execute(TCommand args, TDocument document)
        {
        }
    }
}
