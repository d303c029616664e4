/*
 * Helpers for contractors: matching a contractor against a space-separated search term and
 * formatting an address for display.
 */
using System.Linq;
using Demands.Core.Model.Contractors;

namespace Demands.Core.Model.Extensions
{
    public static class ContractorExtensions
    {
        /// <summary>
        /// A null contractor never matches. Otherwise every space-separated piece of the term is
        /// checked against one string made of name, short name and address.
        /// </summary>
        public static bool Matches(this Contractor self, string term)
        {
            if (self == null)
            {
                return false;
            }
            
            var text = $"{self.Name} {self.ShortName} {self.Address}";

            var keys = term.Split(' ');

            return text.ContainsAll(keys.ToArray());
        }
        
        /// <summary>
        /// A null address gives an empty string. Otherwise the parts are joined by spaces with the
        /// zip code labelled last, and Trim removes outer spaces.
        /// </summary>
        public static string ToDisplayString(this ContractorAddress self)
        {
            if (self == null)
            {
                return string.Empty;
            }

            return $"{self.Country} {self.Region} {self.Locality} {self.Street} {self.House} индекс: {self.ZipCode}".Trim();
        }
    }
}
