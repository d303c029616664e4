/*
 * Renders signature blocks in Razor views. Display options are packed into a copy of the current
 * view data, and a shared partial is rendered with a signature slot as its model. Overloads that
 * take a domain slot or a document build the print DTO first and then delegate. The document also
 * reaches the shared base layout through the "LayoutModel" key, so GetDocumentBaseLayoutPath must
 * run before GetDocumentModel can return it.
 */
using Demands.Core;
using Demands.Core.Model.Documents;
using Demands.Core.Model.Extensions;
using Demands.Core.Model.Organization;
using Demands.Printing.DinkToDPF.DTO;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Mvc.ViewFeatures;

namespace Demands.Templates
{
    public static class HtmlHelperExtensions
    {
        public static IHtmlContent Signature(this IHtmlHelper self, SignatureSlotPrintDTO slot, DeclensionCase declensionCase = DeclensionCase.Nominative,
            bool showDateTime = true, bool showFacsimile = true, bool showComment = true, string customPostName = null)
        {
            // Copying the parent view data keeps the page's entries visible to the partial, while
            // the option keys added here stay out of the caller's dictionary.
            var viewData = new ViewDataDictionary(self.ViewData)
            {
                {"DeclensionCase", declensionCase},
                {"ShowDateTime", showDateTime},
                {"ShowFacsimile", showFacsimile},
                {"ShowComment", showComment},
                {"PostName", customPostName}
            };

            return self.Partial("~/Views/Shared/SignatureTemplate.cshtml", slot, viewData);
        }

        public static IHtmlContent InlineSignature(this IHtmlHelper self, SignatureSlotPrintDTO slot, DeclensionCase declensionCase = DeclensionCase.Nominative,
            bool showDateTime = true, bool showDate = false, string customPostName = null)
        {
            // Unlike Signature, the post name goes under "CustomPostName", and a ShowDate flag
            // replaces the facsimile and comment flags.
            var viewData = new ViewDataDictionary(self.ViewData)
            {
                {"DeclensionCase", declensionCase},
                {"ShowDateTime", showDateTime},
                {"ShowDate", showDate},
                {"CustomPostName", customPostName}
            };

            return self.Partial("~/Views/Shared/InlineSignatureTemplate.cshtml", slot, viewData);
        }

        public static IHtmlContent InlineArtificialAuthorSignature(this IHtmlHelper self, Document document, 
            string state = null, DeclensionCase declensionCase = DeclensionCase.Nominative,
            bool showDateTime = true, bool showDate = false, string customPostName = null)
        {
            // Builds a slot for the document's author. Without an explicit state, the label is the
            // Russian "signed" in the masculine form for male authors and in the feminine form
            // otherwise.
            var slot = new SignatureSlotPrintDTO
            {
                Owner = document.AuthorProfile.Appointment,
                Signature = document.GetAuthorSignature().ToPrintDTO(),
                State = state ?? (document.AuthorProfile.Employee.Gender == Gender.Male ? "подписал" : "подписала")
            };

            return self.InlineSignature(slot, declensionCase, showDateTime, showDate, customPostName);
        }

        public static IHtmlContent Signature(this IHtmlHelper self, Core.Model.Signatures.ISignatureSlot slot,
            DeclensionCase declensionCase = DeclensionCase.Nominative)
        {
            return self.Signature(slot.ToPrintDTO(), declensionCase);
        }

        public static IHtmlContent InlineSignature(this IHtmlHelper self, Core.Model.Signatures.ISignatureSlot slot,
            DeclensionCase declensionCase = DeclensionCase.Nominative, bool showDateTime = true)
        {
            return self.InlineSignature(slot.ToPrintDTO(), declensionCase, showDateTime);
        }
        
       
        /// <summary>
        /// Stores the document under "LayoutModel" as a side effect, so a view can assign the
        /// returned path as its layout and that layout can then fetch the document.
        /// </summary>
        public static string GetDocumentBaseLayoutPath<TModel>(this IHtmlHelper self, Document document, ViewDataDictionary<TModel> viewData)
        {
            viewData["LayoutModel"] = document;
            return "~/Views/Shared/DocumentBaseLayoutTemplate.cshtml";
        }

        public static Document GetDocumentModel<TModel>(this IHtmlHelper self, ViewDataDictionary<TModel> viewData)
        {
            // The "as" cast returns null when nothing is stored or the value is not a Document.
            return viewData["LayoutModel"] as Document;
        }
    }
}
