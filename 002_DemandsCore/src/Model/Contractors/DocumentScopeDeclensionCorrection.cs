/*
 * Holds a text in each of six grammatical cases, plus a text type. It returns the form for a
 * requested case through ToString.
 */
using System;

namespace Demands.Core.Model.Contractors
{
    public class DocumentScopeDeclensionCorrection
    {
        public string Nominative { get; set; }

        public string Genitive { get; set; }

        public string Dative { get; set; }

        public string Accusative { get; set; }

        public string Instrumental { get; set; }

        public string Prepositional { get; set; }

        public TextType TextType { get; set; }

        /// <summary>
        /// Maps each handled DeclensionCase to its stored form and returns it as is, so an unset
        /// form comes back null. TextType is not consulted.
        /// </summary>
        public string ToString(DeclensionCase declensionCase)
        {
            switch (declensionCase)
            {
                case DeclensionCase.Nominative:
                    return this.Nominative;
                case DeclensionCase.Genitive:
                    return this.Genitive;
                case DeclensionCase.Dative:
                    return this.Dative;
                case DeclensionCase.Accusative:
                    return this.Accusative;
                case DeclensionCase.Instrumental:
                    return this.Instrumental;
                case DeclensionCase.Prepositional:
                    return this.Prepositional;
                default:
                    // Any value outside the six handled cases, such as an integer cast to the
                    // enum, throws ArgumentOutOfRangeException with that value attached.
                    throw new ArgumentOutOfRangeException(nameof(declensionCase), declensionCase, null);
            }
        }
    }
}
