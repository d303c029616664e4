/*
 * Adds or removes a fixed group of implementation-related action types on a
 * DocumentTypeActionListBuilder in one call, returning the builder so calls can be chained.
 */
using System;
using Demands.Core.Model;
using Demands.Services.Actions.Documents;
using Demands.Services.Types;

namespace Demands.Services.Extensions
{
    public static class DocumentTypeActionListBuilderExtensions
    {
        /// <summary>
        /// Shared by both methods, so adding and removing always cover the same eleven types.
        /// </summary>
        private static readonly Type[] ImplementationActionTypes = {
            typeof(ImplementDocumentAction),
            typeof(MarkAsReadyForImplementDocumentAction),
            typeof(RefuseToImplementDocumentAction),
            typeof(SetAnswerDocumentAction),
            typeof(ReturnToWorkDocumentAction),
            typeof(SetResponsiblesDocumentAction),
            typeof(TakeInWorkDocumentAction),
            typeof(TakeInWorkResponsibilityDocumentAction),
            typeof(ReturnToWorkResponsibilityDocumentAction),
            typeof(RefuseToImplementResponsibilityDocumentAction),
            typeof(BackToWorkDocumentAction)
        };

        /// <summary>
        /// Types are added in array order; Remove in the matching method takes away exactly the
        /// same set.
        /// </summary>
        public static DocumentTypeActionListBuilder AddImplementation(this DocumentTypeActionListBuilder self)
        {
            ImplementationActionTypes.ForEach(x => self.Add(x));
            return self;
        }

        public static DocumentTypeActionListBuilder RemoveImplementation(this DocumentTypeActionListBuilder self)
        {
            ImplementationActionTypes.ForEach(x => self.Remove(x));
            return self;
        }
    }
}
