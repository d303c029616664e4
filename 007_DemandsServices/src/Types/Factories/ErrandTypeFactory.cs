/*
 * Defines the errand document type with its fixed type id, printing template, names and hint. It
 * reshapes the base action list for errands and enables a responsible-person push trigger.
 * Creation is allowed only to profiles whose appointment has subordinates, on top of the base
 * rule. The non-generic class serves Errand itself, and the generic one lets subtypes reuse the
 * configuration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Demands.Core;
using Demands.Core.Model.DocumentTypes;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Organization;
using Demands.Core.Model.Profiles;
using Demands.Services.Actions.Documents;
using Demands.Services.Actions.Errands;
using Demands.Services.Extensions;
using Demands.Services.Triggers.Documents.Push;

namespace Demands.Services.Types.Factories
{
    public class ErrandTypeFactory : ErrandTypeFactory<Errand>
    {
        public ErrandTypeFactory(DocumentTypeActionListBuilder actionListBuilder, DocumentTypeTriggerListBuilder triggerListBuilder) : base(actionListBuilder, triggerListBuilder)
        {
        }
    }

    public abstract class ErrandTypeFactory<TErrand> : DocumentTypeFactory<TErrand> where TErrand : Errand, new()
    {
        protected ErrandTypeFactory(DocumentTypeActionListBuilder actionListBuilder, DocumentTypeTriggerListBuilder triggerListBuilder) : base(actionListBuilder, triggerListBuilder)
        {
        }

        /// <summary>
        /// A new Guid instance is built on every read, but its value is always the same, and TypeId
        /// returns it.
        /// </summary>
        public static Guid DocumentTypeId => new Guid("{747CB7C1-3DAF-4949-91B8-7920D89463EC}");

        public override string PrintingTemplate => "ErrandTemplate";
        public override Guid TypeId => DocumentTypeId;
        public override string Name => "Поручение";
        public override string ShortName => DocumentTypeShortName.Errand;

        /// <summary>
        /// Removes base actions errands do not use (refusing implementation, setting an answer,
        /// sending and resending to approval). It adds registration, saving and request setting,
        /// and overrides edit, create and take-in-work with errand-specific versions.
        /// </summary>
        public override DocumentTypeActionListBuilder Actions =>
            base.Actions
                .Remove<RefuseToImplementDocumentAction>()
                .Remove<SetAnswerDocumentAction>()
                .Remove<SendToApprovementDocumentAction>()
                .Add<RegisterErrandAction>()
                .Remove<ResendToApprovementDocumentAction>()
                .Add<SaveErrandAction>()
                .Add<SetRequestDocumentAction>()
                .Override<EditErrandAction>()
                .Override<CreateErrandAction>()
                .Override<TakeInWorkErrandAction>()
            ;

        /// <summary>
        /// Turns on the responsible-person push trigger, which the base type does not have, so
        /// registering an errand tells its responsibles.
        /// </summary>
        public override DocumentTypeTriggerListBuilder Triggers =>
            base.Triggers
                .Set<RegisterDocumentResponsiblePushTrigger>(null);

        /// <summary>
        /// Sealed so subtypes adjust permission only through CanCreateErrand; that check runs first
        /// and short-circuits the base check.
        /// </summary>
        public sealed override bool CanCreateDocument(DocumentType type, Profile profile) =>
            CanCreateErrand(profile) && base.CanCreateDocument(type, profile);

        /// <summary>
        /// A profile whose appointment has no subordinates gets false, so it cannot create an
        /// errand.
        /// </summary>
        protected virtual bool CanCreateErrand(Profile profile) =>
            profile.Appointment.GetSubordinates().Any();

        public override string GetDocumentTypeHint(TErrand document) => DocumentTypeHint.Errand;
    }
}
