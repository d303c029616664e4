/*
 * Holds one text's form in each of six grammatical cases, tagged with a TextType. The init-only
 * setters fix every value once construction ends.
 */
using Demands.Core.Model;

namespace Demands.Core.Data.DTO
{
	public class DeclensionCorrectionDataDTO : EntityDataDTO
	{
		public TextType TextType { get; init; }

		public string Nominative { get; init; }

		public string Genitive { get; init; }

		public string Dative { get; init; }

		public string Accusative { get; init; }

		public string Instrumental { get; init; }

		public string Prepositional { get; init; }
	}
}
